/*
 * STAND-IN for SlpRtApi.dll, the maker's native printer API, and for the printer behind it.
 * Neither the library nor a printer can be had here. This small C library (libSlpRtApi.so)
 * plays printers on the ends of ports. It is written from its callers only
 * (004_working/src/PrinterInterop/SlpRtNativeApi.cs, 005_SlpRtComm/src/MainForm.cs) and
 * answers every call from the commands it was sent and from its own state.
 *
 * The ports and printers are read from the text file named by SLPRTAPI_CONFIG, else from
 * SlpRtApi.conf beside this library (see SlpRtApi.conf in stubs/SlpRtApi for the format).
 * It also exports GetCurrentThreadId, which StatusAPI's log lines ask of Kernel32.
 * Strings cross the boundary as UTF-16; a bool is a 4-byte int.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <pthread.h>
#include <dlfcn.h>
#include <time.h>
#include <unistd.h>
#include <sys/syscall.h>

enum {
	SUCCESS = 0, ERR_TYPE = -10, ERR_NO_PRINTER = -30, ERR_HANDLE = -60, ERR_TIMEOUT = -70,
	ERR_PARAM = -90, ERR_OFFLINE = -110, ERR_BUFFER_OVER_FLOW = -140, ERR_NOT_FOUND = -220,
	ERR_LOCKED = -1000, ERR_UNLOCKED = -1010, ERR_UNKNOWN_FEATURE = -1100, ERR_NOT_READY = -1110
};
#define ASB_DRAWER_KICK 0x8000u
#define ASB_NO_RESPONSE 0x80000000u
#define MAX_PRINTERS 16
#define MAX_HANDLES 8
#define RESET_MS 1000

typedef int (*status_cb)(uint32_t status);

typedef struct {            /* one interface setting */
	int supported, text, width;
	unsigned char def[64], cur[64];
	int deflen, curlen;
} setting_t;

typedef struct {
	char name[128], kind[32];
	unsigned printer_id, type_id, rom;
	char serial[64], maker[64], model[64], firmware[64], font[64], boot[64];
	char iserial_def[64], iserial[64];
	int iserial_mode;           /* 0 = printer serial number, 1 = own text */
	int online, powered_off, control_function;
	double reset_until, drawer_until, started;
	setting_t bt[256], lan[256], sc[256];
	int counter[128], lifetime[128];
	int lock_owner;
	unsigned char *prop[256]; unsigned prop_len[256];
	char label[1024];
} printer_t;

typedef struct {
	int open, printer;
	status_cb cb; uint32_t last;
	unsigned char *in; size_t in_len;
} handle_t;

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static printer_t printers[MAX_PRINTERS];
static int nprinters = -1, log_stderr;
static handle_t handles[MAX_HANDLES + 1];
static pthread_t monitor;
static int monitor_started;

static double now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

/* ---- configuration ---- */

static void parse_settings(setting_t *tab, int width, char *p)
{
	char *tok, *save = NULL;
	for (tok = strtok_r(p, " \t\r\n", &save); tok; tok = strtok_r(NULL, " \t\r\n", &save)) {
		char *eq = strchr(tok, '=');
		if (!eq) continue;
		*eq++ = 0;
		setting_t *s = &tab[strtol(tok, NULL, 16) & 0xFF];
		s->supported = 1;
		s->width = width;
		if (*eq == '"') {
			s->text = 1;
			eq++;
			char *q = strchr(eq, '"');
			if (q) *q = 0;
			s->deflen = (int)strlen(eq);
			memcpy(s->def, eq, s->deflen);
			memcpy(s->cur, s->def, sizeof s->cur);
		} else {                /* DEFAULT or DEFAULT/CURRENT */
			char *end;
			long v = strtol(eq, &end, 0), c = *end == '/' ? strtol(end + 1, NULL, 0) : v;
			s->deflen = width;
			for (int i = 0; i < width; i++) {
				s->def[i] = (unsigned char)(v >> (8 * i));
				s->cur[i] = (unsigned char)(c >> (8 * i));
			}
		}
		s->curlen = s->deflen;
	}
}

static void load_config(void)
{
	if (nprinters >= 0) return;
	nprinters = 0;
	char path[1024];
	const char *env = getenv("SLPRTAPI_CONFIG");
	if (env && *env) {
		snprintf(path, sizeof path, "%s", env);
	} else {
		Dl_info info;
		path[0] = 0;
		if (dladdr((void *)load_config, &info) && info.dli_fname) {
			snprintf(path, sizeof path, "%s", info.dli_fname);
			char *slash = strrchr(path, '/');
			if (slash) strcpy(slash + 1, "SlpRtApi.conf"); else strcpy(path, "SlpRtApi.conf");
		}
	}
	FILE *f = fopen(path, "r");
	if (!f) return;
	char line[1024];
	printer_t *p = NULL;
	while (fgets(line, sizeof line, f)) {
		char key[32], rest[1000] = "";
		if (line[0] == '#' || sscanf(line, "%31s %999[^\r\n]", key, rest) < 1) continue;
		if (!strcmp(key, "log")) { log_stderr = !strcmp(rest, "stderr"); continue; }
		if (!strcmp(key, "port")) {
			if (nprinters == MAX_PRINTERS) break;
			p = &printers[nprinters++];
			memset(p, 0, sizeof *p);
			sscanf(rest, "%127s %31s", p->name, p->kind);
			p->online = 1;
			p->started = now_ms();
			continue;
		}
		if (!p) continue;
		if (!strcmp(key, "id")) p->printer_id = (unsigned)strtoul(rest, NULL, 0);
		else if (!strcmp(key, "type")) p->type_id = (unsigned)strtoul(rest, NULL, 0);
		else if (!strcmp(key, "rom")) p->rom = (unsigned)strtoul(rest, NULL, 0);
		else if (!strcmp(key, "online")) p->online = atoi(rest);
		else if (!strcmp(key, "serial")) snprintf(p->serial, sizeof p->serial, "%s", rest);
		else if (!strcmp(key, "maker")) snprintf(p->maker, sizeof p->maker, "%s", rest);
		else if (!strcmp(key, "model")) snprintf(p->model, sizeof p->model, "%s", rest);
		else if (!strcmp(key, "firmware")) snprintf(p->firmware, sizeof p->firmware, "%s", rest);
		else if (!strcmp(key, "font")) snprintf(p->font, sizeof p->font, "%s", rest);
		else if (!strcmp(key, "boot")) snprintf(p->boot, sizeof p->boot, "%s", rest);
		else if (!strcmp(key, "iserial")) {
			snprintf(p->iserial_def, sizeof p->iserial_def, "%s", rest);
			snprintf(p->iserial, sizeof p->iserial, "%s", rest);
			p->iserial_mode = 1;
		}
		else if (!strcmp(key, "bt")) parse_settings(p->bt, 1, rest);
		else if (!strcmp(key, "lan")) parse_settings(p->lan, 2, rest);
		else if (!strcmp(key, "sc")) parse_settings(p->sc, 1, rest);
	}
	fclose(f);
}

/* ---- handles and status ---- */

static printer_t *printer_of(int h)
{
	if (h < 1 || h > MAX_HANDLES || !handles[h].open) return NULL;
	return &printers[handles[h].printer];
}

static int answers(printer_t *p)
{
	return p->online && !p->powered_off && now_ms() >= p->reset_until;
}

static uint32_t status_of(printer_t *p)
{
	if (!answers(p)) return ASB_NO_RESPONSE;
	return now_ms() < p->drawer_until ? ASB_DRAWER_KICK : 0;
}

static void *monitor_loop(void *arg)
{
	(void)arg;
	for (;;) {
		usleep(20000);
		int any = 0;
		pthread_mutex_lock(&mu);
		for (int h = 1; h <= MAX_HANDLES; h++) any |= handles[h].open && handles[h].cb;
		if (!any) monitor_started = 0;   /* the thread ends with the last callback */
		pthread_mutex_unlock(&mu);
		if (!any) break;
		for (int h = 1; h <= MAX_HANDLES; h++) {
			pthread_mutex_lock(&mu);
			status_cb cb = NULL;
			uint32_t st = 0;
			if (handles[h].open && handles[h].cb) {
				st = status_of(&printers[handles[h].printer]);
				if (st != handles[h].last) { handles[h].last = st; cb = handles[h].cb; }
			}
			pthread_mutex_unlock(&mu);
			if (cb) cb(st);
		}
	}
	return NULL;
}

/* ---- replies ---- */

static void reply_bytes(int h, const unsigned char *b, size_t n)
{
	handle_t *hd = &handles[h];
	hd->in = realloc(hd->in, hd->in_len + n);
	memcpy(hd->in + hd->in_len, b, n);
	hd->in_len += n;
}

static void reply_text(int h, const char *t, size_t n)
{
	unsigned char s = 0x02, e = 0x00;
	reply_bytes(h, &s, 1);
	reply_bytes(h, (const unsigned char *)t, n);
	reply_bytes(h, &e, 1);
}

static void reply_number(int h, const unsigned char *le, int width)
{
	unsigned char buf[130];
	int n = 0;
	buf[n++] = 0x0E;
	for (int i = 0; i < width; i++) {
		buf[n++] = 0xE0 | (le[i] & 0x0F);
		buf[n++] = 0xE0 | (le[i] >> 4);
	}
	buf[n++] = 0x00;
	reply_bytes(h, buf, n);
}

static unsigned checksum(const char *s)
{
	unsigned sum = 0;
	while (*s) sum = (sum + (unsigned char)*s++) & 0xFFFF;
	return sum;
}

/* text or number that GS I n (and GetPrnCapability) reports; returns its length, -1 when unknown */
static int identity(printer_t *p, int n, unsigned char *out, int *is_number)
{
	const char *t = NULL;
	char sum[16];
	*is_number = 0;
	switch (n) {
	case 1: out[0] = (unsigned char)p->printer_id; *is_number = 1; return 1;
	case 2: out[0] = (unsigned char)p->type_id; *is_number = 1; return 1;
	case 3: out[0] = (unsigned char)p->rom; *is_number = 1; return 1;
	case 0x41: t = p->firmware; break;
	case 0x42: t = p->maker; break;
	case 0x43: t = p->model; break;
	case 0x45: t = p->font; break;
	case 0x61: t = p->boot; break;
	case 0x62: snprintf(sum, sizeof sum, "%04X", checksum(p->boot)); t = sum; break;
	case 0x63: snprintf(sum, sizeof sum, "%04X", checksum(p->firmware)); t = sum; break;
	case 0x64: snprintf(sum, sizeof sum, "%04X", (checksum(p->firmware) + checksum(p->boot)) & 0xFFFF); t = sum; break;
	default: return -1;
	}
	memcpy(out, t, strlen(t));
	return (int)strlen(t);
}

static void swdip_block(int h, printer_t *p)
{
	unsigned char b[84];
	memset(b, '0', sizeof b);
	setting_t *sc = p->sc;
	b[80] = 0x40 | (sc[0].def[0] & 1) << 2 | (sc[5].def[0] & 1) << 3;
	b[81] = 0x40 | (sc[1].def[0] & 1) | (sc[2].def[0] & 1) << 1 | (sc[3].def[0] & 1) << 2 | (sc[4].def[0] & 1) << 3;
	b[82] = 0x40 | (sc[8].def[0] & 7) | (sc[9].def[0] & 16) << 3;
	b[83] = 0x40 | (sc[9].def[0] & 8) >> 3;
	reply_text(h, (const char *)b, sizeof b);
}

static const unsigned char SERIAL_QUERY[] = { 0x11, 0x40, 0xAA, 0x55, 0x00, 0xFF, 0xAA, 0x55, 0x00, 0xFF, 0xAA, 0x55, 0x00, 0xFF, 0xAA, 0x55, 0x00, 0xFF, 0x50, 0x00, 0x01 };
static const unsigned char SWDIP_QUERY[] = { 0x12, 0x6C, 0xFE, 'S', 'W', 'D', 'I', 'P', 'R', 'E', 'S', 'E', 'T' };

/* the printer works through the bytes it was sent */
static void process(int h, printer_t *p, const unsigned char *c, size_t n)
{
	size_t i = 0;
	while (i < n) {
		size_t left = n - i;
		const unsigned char *b = c + i;
		if (b[0] == 0x1D && left >= 3 && b[1] == 0x49) {              /* GS I n */
			unsigned char out[64];
			int num, len = identity(p, b[2], out, &num);
			if (len < 0) reply_text(h, "Nothing", 7);
			else if (num) reply_number(h, out, len);
			else reply_text(h, (const char *)out, len);
			i += 3;
		} else if (b[0] == 0x1D && left >= 3 && b[1] == 0x56) {       /* GS V m [n]: cut */
			p->counter[50]++; p->lifetime[50]++;
			i += (b[2] == 65 || b[2] == 66) ? 4 : 3;
		} else if (b[0] == 0x16 && left >= 12 && b[1] == 0x1B && b[2] == 0x49 && b[3] == 0x46) {
			setting_t *tab = (b[4] == 'B' && b[5] == 'T') ? p->bt : (b[4] == 'W' && b[5] == 'L') ? p->lan
				: (b[4] == 'S' && b[5] == 'C') ? p->sc : NULL;
			size_t dlen = b[6] >= 2 ? b[6] - 2u : 0;
			if (dlen > left - 12) dlen = left - 12;
			setting_t *s = tab ? &tab[b[11]] : NULL;
			int op = b[10];
			if (!s || !s->supported) {
				if (op != 1) reply_text(h, "Nothing", 7);
			} else if (op == 1) {
				size_t l = dlen;
				if (s->text) while (l > 0 && b[12 + l - 1] == 0) l--;
				if (l > sizeof s->cur) l = sizeof s->cur;
				memset(s->cur, 0, sizeof s->cur);
				memcpy(s->cur, b + 12, l);
				s->curlen = s->text ? (int)l : s->width;
			} else {
				const unsigned char *v = op == 0 ? s->cur : s->def;
				int l = op == 0 ? s->curlen : s->deflen;
				if (s->text) reply_text(h, (const char *)v, l); else reply_number(h, v, s->width);
			}
			i += 12 + dlen;
		} else if (b[0] == 0x12 && left >= 3 && b[1] == 0x75) {       /* iSerial */
			size_t j = 3;
			if (b[2] == 0) { p->iserial_mode = 0; }
			else if (b[2] == 1) {
				while (i + j < n && b[j] != 0) j++;
				size_t l = j - 3 < sizeof p->iserial - 1 ? j - 3 : sizeof p->iserial - 1;
				memcpy(p->iserial, b + 3, l);
				p->iserial[l] = 0;
				p->iserial_mode = 1;
			}
			else if (b[2] == 2) { const char *t = p->iserial_mode ? p->iserial : p->serial; reply_text(h, t, strlen(t)); }
			else if (b[2] == 4) reply_text(h, p->iserial_def, strlen(p->iserial_def));
			i += j;
		} else if (left >= sizeof SERIAL_QUERY && !memcmp(b, SERIAL_QUERY, sizeof SERIAL_QUERY)) {
			reply_text(h, p->serial, strlen(p->serial));
			i += sizeof SERIAL_QUERY;
		} else if (left >= sizeof SWDIP_QUERY && !memcmp(b, SWDIP_QUERY, sizeof SWDIP_QUERY)) {
			swdip_block(h, p);
			i += sizeof SWDIP_QUERY;
		} else if (b[0] == 0x13 && left >= 31 && b[1] == 0x28 && b[30] == 0x29) { /* settings file header */
			i += 31;
		} else {
			if (b[0] == 0x0A) { p->counter[20]++; p->lifetime[20]++; }
			else if (b[0] >= 0x20) { p->counter[21]++; p->lifetime[21]++; }
			i++;
		}
	}
}

static size_t take(int h, unsigned char *out, size_t max)
{
	handle_t *hd = &handles[h];
	size_t n = hd->in_len < max ? hd->in_len : max;
	memcpy(out, hd->in, n);
	memmove(hd->in, hd->in + n, hd->in_len - n);
	hd->in_len -= n;
	return n;
}

static char *utf8(const uint16_t *w)
{
	size_t n = 0;
	while (w && w[n]) n++;
	char *s = malloc(n * 3 + 1), *o = s;
	for (size_t i = 0; i < n; i++) {
		uint16_t c = w[i];
		if (c < 0x80) *o++ = (char)c;
		else if (c < 0x800) { *o++ = 0xC0 | c >> 6; *o++ = 0x80 | (c & 0x3F); }
		else { *o++ = 0xE0 | c >> 12; *o++ = 0x80 | (c >> 6 & 0x3F); *o++ = 0x80 | (c & 0x3F); }
	}
	*o = 0;
	return s;
}

static unsigned char *read_file(const char *path, size_t *len)
{
	FILE *f = fopen(path, "rb");
	if (!f) return NULL;
	unsigned char *buf = NULL;
	size_t n = 0, cap = 0, r;
	do {
		if (n == cap) buf = realloc(buf, cap = cap ? cap * 2 : 4096);
		r = fread(buf + n, 1, cap - n, f);
		n += r;
	} while (r > 0);
	fclose(f);
	*len = n;
	return buf;
}

#define ENTER(h) printer_t *p; pthread_mutex_lock(&mu); load_config(); \
	if (!(p = printer_of(h))) { pthread_mutex_unlock(&mu); return ERR_HANDLE; }
#define LEAVE(r) do { int r_ = (r); pthread_mutex_unlock(&mu); return r_; } while (0)
#define NOT_LOCKED_BY_OTHER(h) if (p->lock_owner && p->lock_owner != (h)) LEAVE(ERR_LOCKED)

/* ---- exported functions ---- */

int OpenMonPrinterW(int type, const uint16_t *name)
{
	pthread_mutex_lock(&mu);
	load_config();
	if (type != 1 && type != 2) LEAVE(ERR_TYPE);
	char *n = utf8(name);
	int idx = -1;
	for (int i = 0; i < nprinters; i++) if (!strcmp(printers[i].name, n)) idx = i;
	free(n);
	if (idx < 0) LEAVE(ERR_NO_PRINTER);
	for (int h = 1; h <= MAX_HANDLES; h++) {
		if (!handles[h].open) {
			memset(&handles[h], 0, sizeof handles[h]);
			handles[h].open = 1;
			handles[h].printer = idx;
			LEAVE(h);
		}
	}
	LEAVE(ERR_NO_PRINTER);
}

int CloseMonPrinter(int h)
{
	ENTER(h);
	if (p->lock_owner == h) p->lock_owner = 0;
	free(handles[h].in);
	memset(&handles[h], 0, sizeof handles[h]);
	LEAVE(SUCCESS);
}

int GetStatus(int h, uint32_t *status)
{
	ENTER(h);
	*status = status_of(p);
	LEAVE(SUCCESS);
}

int Reset(int h)
{
	ENTER(h);
	if (p->powered_off || !p->online) LEAVE(ERR_OFFLINE);
	p->reset_until = now_ms() + RESET_MS;
	for (int i = 1; i <= MAX_HANDLES; i++)
		if (handles[i].open && &printers[handles[i].printer] == p) handles[i].in_len = 0;
	LEAVE(SUCCESS);
}

int PowerOff(int h)
{
	ENTER(h);
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	p->powered_off = 1;
	LEAVE(SUCCESS);
}

int LockPrinter(int h, uint32_t timeout)
{
	ENTER(h);
	double until = now_ms() + timeout;
	while (p->lock_owner && p->lock_owner != h) {
		if (now_ms() >= until) LEAVE(ERR_LOCKED);
		pthread_mutex_unlock(&mu);
		usleep(10000);
		pthread_mutex_lock(&mu);
	}
	p->lock_owner = h;
	LEAVE(SUCCESS);
}

int UnlockPrinter(int h)
{
	ENTER(h);
	if (p->lock_owner != h) LEAVE(ERR_UNLOCKED);
	p->lock_owner = 0;
	LEAVE(SUCCESS);
}

int SetStatusBackFunction(int h, status_cb cb)
{
	ENTER(h);
	if (!cb) LEAVE(ERR_PARAM);
	handles[h].cb = cb;
	handles[h].last = status_of(p);
	if (!monitor_started && pthread_create(&monitor, NULL, monitor_loop, NULL) == 0) {
		pthread_detach(monitor);
		monitor_started = 1;
	}
	LEAVE(SUCCESS);
}

int CancelStatusBack(int h)
{
	ENTER(h);
	handles[h].cb = NULL;
	LEAVE(SUCCESS);
}

int GetCounter(int h, uint16_t index, int *value)
{
	ENTER(h);
	int i = index & 0x7F;
	if (i != 20 && i != 21 && i != 50 && i != 70) LEAVE(ERR_PARAM);
	if (i == 70) {   /* operation time in minutes, since start or since its last reset */
		int m = (int)((now_ms() - p->started) / 60000);
		*value = index & 0x80 ? m : m - p->counter[70];
	} else {
		*value = index & 0x80 ? p->lifetime[i] : p->counter[i];
	}
	LEAVE(SUCCESS);
}

int ResetCounter(int h, uint16_t index)
{
	ENTER(h);
	if (index != 20 && index != 21 && index != 50 && index != 70) LEAVE(ERR_PARAM);
	p->counter[index] = index == 70 ? (int)((now_ms() - p->started) / 60000) : 0;
	LEAVE(SUCCESS);
}

int GetType(int h, unsigned char *type, unsigned char *font, unsigned char *exrom, unsigned char *special)
{
	ENTER(h);
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	*type = (unsigned char)p->type_id;
	*font = (unsigned char)p->font[0];
	*exrom = (unsigned char)p->rom;
	*special = (p->type_id & 0x40) ? 1 : 0;
	LEAVE(SUCCESS);
}

int GetPrnCapability(int h, unsigned char id, unsigned char *size, unsigned char *buf)
{
	ENTER(h);
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	unsigned char out[64];
	int num, len = identity(p, id, out, &num);
	if (len < 0) LEAVE(ERR_PARAM);
	if (len > *size) { *size = (unsigned char)len; LEAVE(ERR_BUFFER_OVER_FLOW); }
	memcpy(buf, out, len);
	*size = (unsigned char)len;
	LEAVE(SUCCESS);
}

int OpenDrawer(int h, unsigned char drawer, unsigned char pulse)
{
	ENTER(h);
	if ((drawer != 1 && drawer != 2) || pulse < 1 || pulse > 8) LEAVE(ERR_PARAM);
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	NOT_LOCKED_BY_OTHER(h);
	p->drawer_until = now_ms() + pulse * 100.0;
	LEAVE(SUCCESS);
}

int ControlFeature(int h, unsigned char feature, int a1, int a2)
{
	ENTER(h);
	(void)a2;
	if (feature != 1 && feature != 128) LEAVE(ERR_UNKNOWN_FEATURE);
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	NOT_LOCKED_BY_OTHER(h);
	if (feature == 128) p->control_function = a1;
	LEAVE(SUCCESS);
}

int DirectIOEx(int h, uint32_t cbCmd, const unsigned char *cmd, uint32_t *cbData, unsigned char *data,
	uint32_t timeout, int readFlag, unsigned char option)
{
	ENTER(h);
	(void)timeout; (void)option;
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	NOT_LOCKED_BY_OTHER(h);
	handles[h].in_len = 0;   /* a new command: replies nobody read are dropped */
	if (cmd && cbCmd) process(h, p, cmd, cbCmd);
	if (readFlag && data && *cbData) {
		if (handles[h].in_len == 0) { *cbData = 0; LEAVE(ERR_TIMEOUT); }
		*cbData = (uint32_t)take(h, data, *cbData);
	} else if (cbData) {
		*cbData = 0;
	}
	LEAVE(SUCCESS);
}

int DirectInput(int h, uint32_t *cbRead, unsigned char *data, unsigned char filter)
{
	ENTER(h);
	(void)filter;
	/* the printer sends its replies one after the other: one reply frame (up to its 0x00) a call */
	size_t end = 0;
	while (end < handles[h].in_len && handles[h].in[end] != 0) end++;
	if (end < handles[h].in_len) end++;
	*cbRead = data ? (uint32_t)take(h, data, end < *cbRead ? end : *cbRead) : 0;
	LEAVE(SUCCESS);
}

int DirectSendReadW(int h, const uint16_t *send, const uint16_t *term, uint32_t *readSize, unsigned char *buf,
	uint32_t timeout, int wait)
{
	ENTER(h);
	(void)timeout; (void)wait;
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	NOT_LOCKED_BY_OTHER(h);
	size_t n = 0, t = 0;
	while (send && send[n]) n++;
	while (term && term[t]) t++;
	unsigned char *bytes = malloc(n + 1);
	for (size_t i = 0; i < n; i++) bytes[i] = (unsigned char)send[i];
	process(h, p, bytes, n);
	free(bytes);
	if (!buf || !*readSize) { *readSize = 0; LEAVE(SUCCESS); }
	handle_t *hd = &handles[h];
	if (hd->in_len == 0) { *readSize = 0; LEAVE(ERR_TIMEOUT); }
	/* up to and including the terminator; an empty terminator means the end of a reply (0x00) */
	size_t end = hd->in_len;
	for (size_t i = 0; i < hd->in_len; i++) {
		size_t k = 0;
		if (t == 0) { if (hd->in[i] == 0) { end = i + 1; break; } continue; }
		while (k < t && i + k < hd->in_len && hd->in[i + k] == (unsigned char)term[k]) k++;
		if (k == t) { end = i + t; break; }
	}
	if (end > *readSize) end = *readSize;
	*readSize = (uint32_t)take(h, buf, end);
	LEAVE(SUCCESS);
}

int SendDataFileW(int h, const uint16_t *path)
{
	ENTER(h);
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	NOT_LOCKED_BY_OTHER(h);
	char *f = utf8(path);
	size_t len;
	unsigned char *data = read_file(f, &len);
	free(f);
	if (!data) LEAVE(ERR_NOT_FOUND);
	process(h, p, data, len);
	free(data);
	LEAVE(SUCCESS);
}

int GetProperty(int h, void *devmode, unsigned char id, unsigned char *value, uint32_t *size)
{
	ENTER(h);
	(void)devmode;
	if (value) {
		if (*size < p->prop_len[id]) { *size = p->prop_len[id]; LEAVE(ERR_BUFFER_OVER_FLOW); }
		memcpy(value, p->prop[id], p->prop_len[id]);
	}
	*size = p->prop_len[id];
	LEAVE(SUCCESS);
}

int SetProperty(int h, void *devmode, unsigned char id, const unsigned char *value, uint32_t *size)
{
	ENTER(h);
	(void)devmode;
	if (!value || !*size) LEAVE(ERR_PARAM);
	p->prop[id] = realloc(p->prop[id], *size);
	memcpy(p->prop[id], value, *size);
	p->prop_len[id] = *size;
	LEAVE(SUCCESS);
}

int SelectSmartLabelFileW(int h, const uint16_t *path)
{
	ENTER(h);
	char *f = utf8(path);
	FILE *fp = fopen(f, "rb");
	if (fp) { fclose(fp); snprintf(p->label, sizeof p->label, "%s", f); }
	free(f);
	LEAVE(fp ? SUCCESS : ERR_NOT_FOUND);
}

static int replace_check(printer_t *p, int index)
{
	if (!p->label[0]) return ERR_NOT_READY;
	if (index < 0) return ERR_PARAM;
	return SUCCESS;
}

int ReplaceSmartLabelTextDataW(int h, int index, const uint16_t *text)
{
	ENTER(h);
	(void)text;
	LEAVE(replace_check(p, index));
}

int ReplaceSmartLabelBarcodeDataW(int h, int index, const uint16_t *data)
{
	ENTER(h);
	if (!data || !data[0]) LEAVE(ERR_PARAM);
	LEAVE(replace_check(p, index));
}

int ReplaceSmartLabelImageDataW(int h, int index, const uint16_t *path)
{
	ENTER(h);
	int r = replace_check(p, index);
	if (r != SUCCESS) LEAVE(r);
	char *f = utf8(path);
	FILE *fp = fopen(f, "rb");
	free(f);
	if (!fp) LEAVE(ERR_NOT_FOUND);
	fclose(fp);
	LEAVE(SUCCESS);
}

int PrintSmartLabelImageData(int h, int copies, unsigned char option)
{
	ENTER(h);
	(void)option;
	if (!p->label[0]) LEAVE(ERR_NOT_READY);
	if (copies < 1) LEAVE(ERR_PARAM);
	if (!answers(p)) LEAVE(ERR_OFFLINE);
	NOT_LOCKED_BY_OTHER(h);
	size_t len;
	unsigned char *data = read_file(p->label, &len);
	int lines = 1;
	for (size_t i = 0; data && i < len; i++) if (data[i] == '\n') lines++;
	free(data);
	p->counter[20] += lines * copies; p->lifetime[20] += lines * copies;
	p->counter[50] += copies; p->lifetime[50] += copies;
	LEAVE(SUCCESS);
}

/* #50 / #51 */
uint16_t *SlpRt_GetPortNameListEx(void)
{
	pthread_mutex_lock(&mu);
	load_config();
	size_t n = 1;
	for (int i = 0; i < nprinters; i++) n += strlen(printers[i].name) + strlen(printers[i].kind) + 2;
	uint16_t *list = malloc(n * sizeof *list), *o = list;
	for (int i = 0; i < nprinters; i++) {
		char entry[sizeof printers[i].name + sizeof printers[i].kind + 2];
		snprintf(entry, sizeof entry, "%s\t%s", printers[i].name, printers[i].kind);
		for (char *c = entry; *c; c++) *o++ = (unsigned char)*c;
		*o++ = 0;
	}
	*o = 0;
	pthread_mutex_unlock(&mu);
	return list;
}

void *SlpRt_FreeArray(void *ptr)
{
	free(ptr);
	return NULL;
}

/* #40 / #41: start the library's log; #44: one log line */
int SlpRt_LogOpen(const uint16_t *name)
{
	(void)name;
	pthread_mutex_lock(&mu);
	load_config();
	pthread_mutex_unlock(&mu);
	return 1;
}

void SlpRt_LogWrite(uint32_t mask, const uint16_t *t1, const uint16_t *who, const uint16_t *file, int line,
	uint32_t pid, uint32_t tid, const uint16_t *msg)
{
	(void)t1;
	if (!log_stderr) return;
	char *w = utf8(who), *f = utf8(file), *m = utf8(msg);
	fprintf(stderr, "SlpRtApi[%u/%u] %02X %s (%s:%d) %s\n", pid, tid, mask, w, f, line, m);
	free(w); free(f); free(m);
}

unsigned GetCurrentThreadId(void)
{
	return (unsigned)syscall(SYS_gettid);
}
