/*
 * Stand-in for the CM100 native driver (CM100.dll, CM100x64.dll) and the cards it drives.
 * It is no part of the product: on Linux, where neither the driver nor a card exists, it lets the
 * two .NET wrappers run. Written from the wrappers' own comments and parameter names, it keeps
 * the cards' state in memory: CM100 cards with switch numbers 0 and 1 on one CAN bus, a DNM100
 * card (switch 2) and a CPM100 card (switch 3), each with one port and 2 KB of DPRAM.
 * CM100Stub.targets builds it as libCM100.dll.so and libCM100x64.dll.so.
 */
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <time.h>

enum { ActiveBoardError = 2, BoardNumberError = 3, PortNumberError = 4, In186Mode = 20,
       SoftBufferIsEmpty = 21, TimeOut = 23, SetCyclicMsgFailure = 24, DpramOverRange = 25,
       NoDpramCmd = 26, ModeError = 27, CardTypeError = 36 };
enum { CM100, DNM100, CPM100 };

#define NCARDS 4
#define DPRAM_SIZE 2048
#define CMD_ADDR 0x320
#define CMD_MAX 31
#define RX_MAX 256
#define CYCLIC_MAX 16
#define OVERRUN 0x20

typedef void (*UserISR)(void);

/* The hardware: the card type for each switch number. */
static const uint8_t card_type[NCARDS] = { CM100, CM100, DNM100, CPM100 };

typedef struct {
    uint8_t mode, rtr, len, data[8];
    uint32_t id, time;
} Frame;

typedef struct {
    Frame f;
    int used, enabled, limited;
    uint32_t period, rest;
    int64_t next;
} Cyclic;

typedef struct {
    int active, user_mode;
    int64_t clock_base;   /* the card's clock: now_ms() - clock_base */
    uint8_t dpram[DPRAM_SIZE];
    int cmd_waiting;
    uint8_t cmd_len;   /* the command waiting at CMD_ADDR */
    UserISR isr;
    int intt_pending;
    uint8_t intt_raised, intt_type;
    /* the CAN port */
    uint32_t acc, mask;
    uint8_t baud, bt0, bt1, on_bus, sys_msg, status, tx_timeout;
    Frame rx[RX_MAX];
    int rx_head, rx_count;
    Cyclic cyc[CYCLIC_MAX];
} Card;

static Card cards[NCARDS];
static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t wake;      /* the card thread: an interrupt or a cyclic message is due */
static pthread_cond_t arrived;   /* a frame has reached a receive buffer */
static pthread_once_t once = PTHREAD_ONCE_INIT;

static int64_t now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000LL + t.tv_nsec / 1000000;
}

/* Waits on a condition, with the lock held, until the monotonic time `until` in ms. */
static void wait_until(pthread_cond_t *cond, int64_t until)
{
    struct timespec t = { until / 1000, until % 1000 * 1000000 };
    pthread_cond_timedwait(cond, &mx, &t);
}

static void transmit(Card *sender, const Frame *f);

/* The cards' own work, done apart from the caller: user interrupts and cyclic messages. */
static void *card_thread(void *arg)
{
    (void)arg;
    pthread_mutex_lock(&mx);
    for (;;) {
        int i, h, called = 0;
        int64_t now = now_ms(), next = -1;
        for (i = 0; i < NCARDS && !called; i++) {
            Card *c = &cards[i];
            if (!c->active || !c->intt_pending)
                continue;
            c->intt_pending = 0;
            c->intt_type = c->intt_raised;
            if (c->isr) {
                UserISR isr = c->isr;
                pthread_mutex_unlock(&mx);
                isr();
                pthread_mutex_lock(&mx);
                called = 1;
            }
        }
        for (i = 0; i < NCARDS && !called; i++)
            for (h = 0; h < CYCLIC_MAX; h++) {
                Cyclic *s = &cards[i].cyc[h];
                if (!cards[i].active || !s->enabled)
                    continue;
                if (s->next <= now) {
                    transmit(&cards[i], &s->f);
                    s->next += s->period;
                    if (s->limited && --s->rest == 0)
                        s->enabled = 0;
                }
                if (s->enabled && (next < 0 || s->next < next))
                    next = s->next;
            }
        if (called)
            continue;
        if (next < 0)
            pthread_cond_wait(&wake, &mx);
        else
            wait_until(&wake, next);
    }
    return NULL;
}

static void start(void)
{
    pthread_t t;
    pthread_condattr_t a;
    pthread_condattr_init(&a);
    pthread_condattr_setclock(&a, CLOCK_MONOTONIC);
    pthread_cond_init(&wake, &a);
    pthread_cond_init(&arrived, &a);
    pthread_create(&t, NULL, card_thread, NULL);
    pthread_detach(t);
}

/* Checks a per-board call; with the lock held. */
static short check(uint8_t b, uint8_t port, int needs_user_mode)
{
    if (b >= NCARDS)
        return BoardNumberError;
    if (port != 0)
        return PortNumberError;
    if (!cards[b].active)
        return ActiveBoardError;
    if (needs_user_mode && !cards[b].user_mode)
        return ModeError;
    return 0;
}

/* Every per-board call: lock, check, then the body with Card *c, unlock, return err. */
#define BEGIN(b, port, needs_user_mode) \
    short err; pthread_mutex_lock(&mx); \
    if ((err = check(b, port, needs_user_mode)) == 0) { Card *c = &cards[b]; (void)c;
#define END } pthread_mutex_unlock(&mx); return err;

/* ---- discovery ---- */

uint16_t CM100_GetDllVersion(void) { return 0x0100; }

short CM100_TotalBoard(void) { return NCARDS; }

static short total_of(uint8_t type)
{
    short i, n = 0;
    for (i = 0; i < NCARDS; i++)
        n += card_type[i] == type;
    return n;
}

short CM100_TotalCM100Board(void) { return total_of(CM100); }
short CM100_TotalDNM100Board(void) { return total_of(DNM100); }
short CM100_TotalCPM100Board(void) { return total_of(CPM100); }

static short switch_of(uint8_t type, uint8_t pos, uint8_t *sw)
{
    uint8_t i;
    for (i = 0; i < NCARDS; i++)
        if (card_type[i] == type && pos-- == 0) {
            *sw = i;
            return 0;
        }
    return BoardNumberError;
}

short CM100_GetCM100BoardSwitchNo(uint8_t pos, uint8_t *sw) { return switch_of(CM100, pos, sw); }
short CM100_GetDNM100BoardSwitchNo(uint8_t pos, uint8_t *sw) { return switch_of(DNM100, pos, sw); }
short CM100_GetCPM100BoardSwitchNo(uint8_t pos, uint8_t *sw) { return switch_of(CPM100, pos, sw); }

short CM100_GetBoardInf(uint8_t b, uint32_t *vid, uint32_t *did, uint32_t *svid, uint32_t *sdid,
                        uint32_t *saux, uint32_t *irq)
{
    if (b >= NCARDS)
        return BoardNumberError;
    *vid = 0x1100 + b;
    *did = 0x2200 + b;
    *svid = 0x3300 + b;
    *sdid = 0x4400 + card_type[b];
    *saux = 0x50 + b;
    *irq = 10 + b;
    return 0;
}

short CM100_GetCardPortNum(uint8_t b, uint8_t *n)
{
    if (b >= NCARDS)
        return BoardNumberError;
    *n = 1;
    return 0;
}

/* ---- open and close ---- */

short CM100_ActiveBoard(uint8_t b)
{
    short err = 0;
    if (b >= NCARDS)
        return BoardNumberError;
    if (card_type[b] != CM100)
        return CardTypeError;
    pthread_once(&once, start);
    pthread_mutex_lock(&mx);
    if (cards[b].active)
        err = ActiveBoardError;
    else {
        memset(&cards[b], 0, sizeof cards[b]);
        cards[b].active = cards[b].user_mode = 1;
        cards[b].clock_base = now_ms();
    }
    pthread_mutex_unlock(&mx);
    return err;
}

short CM100_CloseBoard(uint8_t b) { BEGIN(b, 0, 0) c->active = 0; END }

short CM100_BoardIsActive(uint8_t b)
{
    short on;
    pthread_mutex_lock(&mx);
    on = b < NCARDS && cards[b].active;
    pthread_mutex_unlock(&mx);
    return on;
}

/* ---- the CAN port ---- */

static uint32_t clock_of(const Card *c) { return (uint32_t)(now_ms() - c->clock_base); }

/* The acceptance filter: the ID stands in AccCode bits 21-31 (11-bit) or 3-31 (29-bit);
   a mask bit of 1 is "don't care". */
static int accepts(const Card *r, const Frame *f)
{
    uint32_t bits = f->mode ? f->id << 3 : f->id << 21;
    uint32_t used = f->mode ? 0xFFFFFFF8u : 0xFFE00000u;
    return ((bits ^ r->acc) & ~r->mask & used) == 0;
}

/* Puts a frame on the bus, with the lock held: it reaches every other active port on the bus with
   the sender's baud rate and bus timing whose filter passes it. Nobody reached: a time-out. */
static void transmit(Card *sender, const Frame *f)
{
    int i, reached = 0;
    for (i = 0; i < NCARDS && sender->on_bus; i++) {
        Card *r = &cards[i];
        if (r == sender || !r->active || !r->on_bus || r->baud != sender->baud
            || r->bt0 != sender->bt0 || r->bt1 != sender->bt1 || !accepts(r, f))
            continue;
        reached = 1;
        if (r->rx_count == RX_MAX)
            r->status |= OVERRUN;
        else {
            Frame *d = &r->rx[(r->rx_head + r->rx_count++) % RX_MAX];
            *d = *f;
            d->time = clock_of(r);
        }
    }
    sender->tx_timeout = !reached;
    if (reached)
        pthread_cond_broadcast(&arrived);
}

static Frame frame(uint8_t mode, uint32_t id, uint8_t rtr, uint8_t len, const uint8_t *data)
{
    Frame f = { mode, rtr, len > 8 ? 8 : len, { 0 }, id, 0 };
    if (!rtr && data)
        memcpy(f.data, data, f.len);
    return f;
}

/* Empties the soft buffers and clears the status. */
static void reset_port(Card *c)
{
    c->rx_count = 0;
    c->status = c->tx_timeout = 0;
}

short CM100_Reset(uint8_t b, uint8_t p) { BEGIN(b, p, 0) reset_port(c); END }
short CM100_Init(uint8_t b, uint8_t p) { BEGIN(b, p, 1) reset_port(c); END }

short CM100_HardwareReset(uint8_t b, uint8_t p)
{
    BEGIN(b, p, 1)
    reset_port(c);
    c->acc = c->mask = 0;
    c->baud = c->bt0 = c->bt1 = c->on_bus = 0;
    END
}

/* Sets the card's clock to the PC's local time of day. */
short CM100_AdjustDateTime(uint8_t b)
{
    BEGIN(b, 0, 1)
    struct timespec t;
    struct tm lt;
    clock_gettime(CLOCK_REALTIME, &t);
    localtime_r(&t.tv_sec, &lt);
    c->clock_base = now_ms() - (((lt.tm_hour * 60 + lt.tm_min) * 60 + lt.tm_sec) * 1000LL
                                + t.tv_nsec / 1000000);
    END
}

short CM100_Status(uint8_t b, uint8_t p, uint8_t *st) { BEGIN(b, p, 1) *st = c->status; END }

short CM100_SJA1000Config(uint8_t b, uint8_t p, uint32_t acc, uint32_t mask, uint8_t baud,
                          uint8_t bt0, uint8_t bt1)
{
    BEGIN(b, p, 1)
    c->acc = acc;
    c->mask = mask;
    c->baud = baud;
    c->bt0 = bt0;
    c->bt1 = bt1;
    reset_port(c);
    END
}

short CM100_ConfigWithoutStruct(uint8_t b, uint8_t p, uint32_t acc, uint32_t mask, uint8_t baud,
                                uint8_t bt0, uint8_t bt1)
{
    return CM100_SJA1000Config(b, p, acc, mask, baud, bt0, bt1);
}

short CM100_EnableSJA1000(uint8_t b, uint8_t p) { BEGIN(b, p, 1) c->on_bus = 1; END }
short CM100_DisableSJA1000(uint8_t b, uint8_t p) { BEGIN(b, p, 1) c->on_bus = 0; END }
short CM100_SetSystemMsg(uint8_t b, uint8_t p, uint8_t mode) { BEGIN(b, p, 1) c->sys_msg = mode; END }

short CM100_SendWithoutStruct(uint8_t b, uint8_t p, uint8_t mode, uint32_t id, uint8_t rtr,
                              uint8_t len, const uint8_t *data)
{
    BEGIN(b, p, 1)
    Frame f = frame(mode, id, rtr, len, data);
    transmit(c, &f);
    END
}

short CM100_RxMsgCount(uint8_t b, uint8_t p) { BEGIN(b, p, 1) err = (short)c->rx_count; END }

/* Takes the oldest frame of the receive buffer, with the lock held. */
static short take(Card *c, uint8_t *mode, uint32_t *id, uint8_t *rtr, uint8_t *len,
                  uint8_t *data, uint32_t *upper, uint32_t *lower)
{
    const Frame *f = &c->rx[c->rx_head];
    if (!c->rx_count)
        return SoftBufferIsEmpty;
    c->rx_head = (c->rx_head + 1) % RX_MAX;
    c->rx_count--;
    *mode = f->mode;
    *id = f->id;
    *rtr = f->rtr;
    *len = f->len;
    if (data)
        memcpy(data, f->data, f->len);
    *upper = f->time;
    *lower = 0;
    return 0;
}

short CM100_ReceiveWithoutStruct(uint8_t b, uint8_t p, uint8_t *mode, uint32_t *id, uint8_t *rtr,
                                 uint8_t *len, uint8_t *data, uint32_t *upper, uint32_t *lower)
{
    BEGIN(b, p, 1) err = take(c, mode, id, rtr, len, data, upper, lower); END
}

/* Waits up to timeout ms until cnt frames wait, then takes the oldest. */
short CM100_ReceiveMultiMsgWithoutStruct(uint8_t b, uint8_t p, uint32_t cnt, uint16_t timeout,
                                         uint8_t *mode, uint32_t *id, uint8_t *rtr, uint8_t *len,
                                         uint8_t *data, uint32_t *upper, uint32_t *lower)
{
    BEGIN(b, p, 1)
    int64_t until = now_ms() + timeout;
    while ((uint32_t)c->rx_count < cnt && now_ms() < until)
        wait_until(&arrived, until);
    err = (uint32_t)c->rx_count < cnt ? TimeOut : take(c, mode, id, rtr, len, data, upper, lower);
    END
}

short CM100_IsTxTimeout(uint8_t b, uint8_t p, uint8_t *st)
{
    BEGIN(b, p, 1)
    *st = c->tx_timeout;
    if (c->tx_timeout)
        err = TimeOut;
    END
}

/* The stand-in sends at once, so the transmit soft buffer is always empty. */
short CM100_ClearSoftBuffer(uint8_t b, uint8_t p) { BEGIN(b, p, 1) c->rx_count = 0; END }
short CM100_ClearRxSoftBuffer(uint8_t b, uint8_t p) { BEGIN(b, p, 1) c->rx_count = 0; END }
short CM100_ClearTxSoftBuffer(uint8_t b, uint8_t p) { BEGIN(b, p, 1) END }
short CM100_ClearBufferStatus(uint8_t b, uint8_t p) { BEGIN(b, p, 1) c->status &= ~OVERRUN; END }
short CM100_ClearDataOverrun(uint8_t b, uint8_t p) { BEGIN(b, p, 1) c->status &= ~OVERRUN; END }

short CM100_AddCyclicTxMsg(uint8_t b, uint8_t p, uint8_t mode, uint32_t id, uint8_t rtr,
                           uint8_t len, const uint8_t *data, uint32_t period, uint32_t times,
                           uint8_t *handle)
{
    BEGIN(b, p, 1)
    uint8_t h = 0;
    while (h < CYCLIC_MAX && c->cyc[h].used)
        h++;
    if (period < 1 || period > 65535 || h == CYCLIC_MAX)
        err = SetCyclicMsgFailure;
    else {
        Cyclic *s = &c->cyc[h];
        memset(s, 0, sizeof *s);
        s->used = 1;
        s->f = frame(mode, id, rtr, len, data);
        s->period = period;
        s->limited = times != 0;
        s->rest = times;
        *handle = h;
    }
    END
}

enum { CYC_ENABLE, CYC_DISABLE, CYC_DELETE, CYC_REST };

static short cyclic(uint8_t b, uint8_t p, uint8_t h, int op, uint32_t *rest)
{
    BEGIN(b, p, 1)
    Cyclic *s = h < CYCLIC_MAX && c->cyc[h].used ? &c->cyc[h] : NULL;
    if (!s)
        err = SetCyclicMsgFailure;
    else if (op == CYC_ENABLE) {
        s->enabled = !s->limited || s->rest;
        s->next = now_ms() + s->period;
        pthread_cond_signal(&wake);
    } else if (op == CYC_DISABLE)
        s->enabled = 0;
    else if (op == CYC_DELETE)
        s->used = s->enabled = 0;
    else
        *rest = s->rest;
    END
}

short CM100_EnableCyclicTxMsg(uint8_t b, uint8_t p, uint8_t h) { return cyclic(b, p, h, CYC_ENABLE, NULL); }
short CM100_DisableCyclicTxMsg(uint8_t b, uint8_t p, uint8_t h) { return cyclic(b, p, h, CYC_DISABLE, NULL); }
short CM100_DeleteCyclicTxMsg(uint8_t b, uint8_t p, uint8_t h) { return cyclic(b, p, h, CYC_DELETE, NULL); }

short CM100_CheckCyclicTxRestMsg(uint8_t b, uint8_t p, uint8_t h, uint32_t *rest)
{
    return cyclic(b, p, h, CYC_REST, rest);
}

/* ---- DPRAM access ---- */

/* An access past the end of the memory, or a dword off a multiple of four: nothing is done. */
static short span(uint32_t addr, uint32_t n, int dword)
{
    return addr + n > DPRAM_SIZE || (dword && addr % 4) ? DpramOverRange : 0;
}

/* Words and dwords are little-endian. */
static short put(uint8_t b, uint8_t p, uint32_t addr, uint32_t v, int n)
{
    BEGIN(b, p, 0)
    if ((err = span(addr, n, n == 4)) == 0)
        while (n--) {
            c->dpram[addr++] = (uint8_t)v;
            v >>= 8;
        }
    END
}

static short get(uint8_t b, uint8_t p, uint32_t addr, uint32_t *v, int n)
{
    BEGIN(b, p, 0)
    if ((err = span(addr, n, n == 4)) == 0)
        for (*v = 0; n--; )
            *v = *v << 8 | c->dpram[addr + n];
    END
}

short CM100_DPRAMWriteByte(uint8_t b, uint8_t p, uint16_t a, uint8_t d) { return put(b, p, a, d, 1); }
short CM100_DPRAMWriteWord(uint8_t b, uint8_t p, uint16_t a, uint16_t d) { return put(b, p, a, d, 2); }
short CM100_DPRAMWriteDword(uint8_t b, uint8_t p, uint16_t a, uint32_t d) { return put(b, p, a, d, 4); }
short CM100_OutputByte(uint8_t b, uint8_t p, uint16_t a, uint8_t d) { return put(b, p, a, d, 1); }

short CM100_DPRAMReadByte(uint8_t b, uint8_t p, uint16_t a, uint8_t *d)
{
    uint32_t v;
    short err = get(b, p, a, &v, 1);
    if (!err)
        *d = (uint8_t)v;
    return err;
}

short CM100_InputByte(uint8_t b, uint8_t p, uint16_t a, uint8_t *d) { return CM100_DPRAMReadByte(b, p, a, d); }

short CM100_DPRAMReadWord(uint8_t b, uint8_t p, uint16_t a, uint16_t *d)
{
    uint32_t v;
    short err = get(b, p, a, &v, 2);
    if (!err)
        *d = (uint16_t)v;
    return err;
}

short CM100_DPRAMReadDword(uint8_t b, uint8_t p, uint16_t a, uint32_t *d) { return get(b, p, a, d, 4); }

short CM100_DPRAMWriteMultiByte(uint8_t b, uint8_t p, uint16_t a, const uint8_t *src, uint16_t n)
{
    BEGIN(b, p, 0)
    if ((err = span(a, n, 0)) == 0 && n)
        memcpy(c->dpram + a, src, n);
    END
}

short CM100_DPRAMReadMultiByte(uint8_t b, uint8_t p, uint16_t a, uint8_t *dst, uint16_t n)
{
    BEGIN(b, p, 0)
    if ((err = span(a, n, 0)) == 0 && n)
        memcpy(dst, c->dpram + a, n);
    END
}

short CM100_DPRAMMemset(uint8_t b, uint8_t p, uint16_t a, uint8_t d, uint16_t n)
{
    BEGIN(b, p, 0)
    if ((err = span(a, n, 0)) == 0)
        memset(c->dpram + a, d, n);
    END
}

/* ---- DPRAM commands: the card's user program echoes each command it is sent ---- */

short CM100_SendCmd(uint8_t b, uint8_t p, const uint8_t *src, uint16_t n)
{
    BEGIN(b, p, 1)
    if (n > CMD_MAX)
        err = DpramOverRange;
    else if (n)
        memcpy(c->dpram + CMD_ADDR, src, n);
    if (!err) {
        c->cmd_len = (uint8_t)n;
        c->cmd_waiting = 1;
    }
    END
}

short CM100_ReceiveCmd(uint8_t b, uint8_t p, uint8_t *dst, uint16_t *n)
{
    BEGIN(b, p, 1)
    if (!c->cmd_waiting)
        err = NoDpramCmd;
    else {
        memcpy(dst, c->dpram + CMD_ADDR, c->cmd_len);
        *n = c->cmd_len;
    }
    END
}

short CM100_ClearReceiveCmd(uint8_t b, uint8_t p) { BEGIN(b, p, 1) c->cmd_waiting = 0; END }

short CM100_DPRAMInttToCM100(uint8_t b, uint8_t p, uint8_t data)
{
    BEGIN(b, p, 0)
    if (!c->user_mode)
        err = In186Mode;
    else {
        c->intt_pending = 1;
        c->intt_raised = data;
        pthread_cond_signal(&wake);
    }
    END
}

/* ---- user interrupt ---- */

short CM100_InstallUserISR(uint8_t b, UserISR isr) { BEGIN(b, 0, 0) c->isr = isr; END }
short CM100_RemoveUserISR(uint8_t b) { BEGIN(b, 0, 0) c->isr = NULL; END }
short CM100_ReadUserInttType(uint8_t b, uint8_t *type) { BEGIN(b, 0, 0) *type = c->intt_type; END }

/* ---- user program ---- */

short CM100_Check186Mode(uint8_t b, uint8_t *mode) { BEGIN(b, 0, 0) *mode = (uint8_t)c->user_mode; END }
short CM100_EndUserProgram(uint8_t b, uint8_t p) { BEGIN(b, p, 0) c->user_mode = 0; END }
short CM100_RunUserProgram(uint8_t b, uint8_t p) { BEGIN(b, p, 0) c->user_mode = 1; END }
