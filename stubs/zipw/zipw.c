// Stand-in for the lzip plugin's native "zipw" library: the entry points ZipNative's callers reach, over zlib -
// zip archives (add a file or buffer, list, extract all), gzip and gunzip, zlib buffers.
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <sys/stat.h>
#include <zlib.h>

typedef unsigned char u8;
typedef struct { u8 *buf; long n; int own; const u8 *cd; unsigned count, cdsize, cdoff; } Zip;

static unsigned rd16(const u8 *p) { return p[0] | p[1] << 8; }
static unsigned rd32(const u8 *p) { return rd16(p) | rd16(p + 2) << 16; }
static u8 *wr16(u8 *p, unsigned v) { p[0] = v; p[1] = v >> 8; return p + 2; }
static u8 *wr32(u8 *p, unsigned v) { return wr16(wr16(p, v), v >> 16); }
static const u8 *next(const u8 *e) { return e + 46 + rd16(e + 28) + rd16(e + 30) + rd16(e + 32); }

static u8 *slurp(const char *path, long *n)
{
	FILE *f = fopen(path, "rb");
	if (!f) return NULL;
	fseek(f, 0, SEEK_END); *n = ftell(f); rewind(f);
	u8 *b = malloc(*n + 1);
	if (fread(b, 1, *n, f) != (size_t)*n) { free(b); b = NULL; }
	fclose(f);
	return b;
}

// Opens an archive from a file, or from memory when path is NULL, at its end-of-central-directory record.
static int zopen(Zip *z, const char *path, void *fb, int fbn)
{
	z->own = path != NULL; z->n = fbn;
	z->buf = path ? slurp(path, &z->n) : fb;
	for (long i = z->buf ? z->n - 22 : -1; i >= 0; i--)
		if (rd32(z->buf + i) == 0x06054b50)
		{
			z->count = rd16(z->buf + i + 10); z->cdsize = rd32(z->buf + i + 12); z->cdoff = rd32(z->buf + i + 16);
			z->cd = z->buf + z->cdoff;
			return 1;
		}
	if (z->own) free(z->buf);
	return 0;
}

static void zclose(Zip *z) { if (z->own) free(z->buf); }

// Inflates into out (cap bytes), or into a growing buffer it allocates when *out is NULL; bytes out, or -1.
static long inflate_to(const u8 *src, long n, int wbits, u8 **out, long cap)
{
	z_stream s = {0};
	int grow = *out == NULL, r;
	if (grow) *out = malloc(cap = n * 4 + 64);
	inflateInit2(&s, wbits);
	s.next_in = (u8 *)src; s.avail_in = n;
	for (;;)
	{
		s.next_out = *out + s.total_out; s.avail_out = cap - s.total_out;
		r = inflate(&s, Z_NO_FLUSH);
		if (r != Z_OK || s.avail_out || !grow) break;
		*out = realloc(*out, cap *= 2);
	}
	inflateEnd(&s);
	return r == Z_STREAM_END || (!grow && !s.avail_out) ? (long)s.total_out : -1;
}

static u8 *deflate_buf(const u8 *src, long n, int level, int wbits, long *outn)
{
	z_stream s = {0};
	deflateInit2(&s, level < 0 ? 0 : level > 9 ? 9 : level, Z_DEFLATED, wbits, 8, Z_DEFAULT_STRATEGY);
	long cap = deflateBound(&s, n);
	u8 *out = malloc(cap + 1);
	s.next_in = (u8 *)src; s.avail_in = n; s.next_out = out; s.avail_out = cap;
	deflate(&s, Z_FINISH);
	*outn = s.total_out;
	deflateEnd(&s);
	return out;
}

// Appends one deflated entry: the old entries' data, the new local header and data, the old and new central records.
static int zip_add(int level, const char *zip, const char *name, const u8 *data, long n)
{
	Zip z = {0};
	int old = zopen(&z, zip, NULL, 0);
	long cn;
	u8 *c = deflate_buf(data, n, level, -15, &cn), L[30], C[46], E[22], *p;
	unsigned nl = strlen(name), off = old ? z.cdoff : 0, count = (old ? z.count : 0) + 1;
	time_t t = time(NULL);
	struct tm *tm = localtime(&t);
	p = wr32(L, 0x04034b50); p = wr16(p, 20); p = wr16(p, 0); p = wr16(p, 8);
	p = wr16(p, tm->tm_hour << 11 | tm->tm_min << 5 | tm->tm_sec / 2);
	p = wr16(p, (tm->tm_year - 80) << 9 | (tm->tm_mon + 1) << 5 | tm->tm_mday);
	p = wr32(p, crc32(0, data, n)); p = wr32(p, cn); p = wr32(p, n); p = wr16(p, nl); wr16(p, 0);
	p = wr32(C, 0x02014b50); p = wr16(p, 20); memcpy(p, L + 4, 26); memset(p + 26, 0, 10); wr32(p + 36, off);
	p = wr32(E, 0x06054b50); p = wr32(p, 0); p = wr16(p, count); p = wr16(p, count);
	p = wr32(p, (old ? z.cdsize : 0) + 46 + nl); p = wr32(p, off + 30 + nl + cn); wr16(p, 0);
	FILE *f = fopen(zip, "wb");
	if (f)
	{
		fwrite(z.buf, 1, off, f); fwrite(L, 1, 30, f); fwrite(name, 1, nl, f); fwrite(c, 1, cn, f);
		if (old) fwrite(z.cd, 1, z.cdsize, f);
		fwrite(C, 1, 46, f); fwrite(name, 1, nl, f); fwrite(E, 1, 22, f);
		fclose(f);
	}
	free(c);
	if (old) zclose(&z);
	return f ? 1 : -1;
}

// The stored or inflated bytes of the entry at central record e, checked against its CRC.
static u8 *entry_data(Zip *z, const u8 *e, long *n)
{
	const u8 *l = z->buf + rd32(e + 42), *d = l + 30 + rd16(l + 26) + rd16(l + 28);
	u8 *o = malloc((*n = rd32(e + 24)) + 1);
	if (rd16(e + 10) == 0) memcpy(o, d, *n);
	else if (inflate_to(d, rd32(e + 20), -15, &o, *n) != *n) { free(o); return NULL; }
	if (crc32(0, o, *n) != rd32(e + 16)) { free(o); return NULL; }
	return o;
}

int zipCD(int level, const char *zip, const char *src, const char *entry, const char *comment, const char *password, int option)
{
	long n;
	u8 *d = slurp(src, &n);
	if (!d) return -10;
	int r = zip_add(level, zip, entry, d, n);
	free(d);
	return r;
}

int zipBuf2File(int level, const char *zip, const char *entry, const u8 *buf, int n, const char *comment, const char *password, int option)
{
	return zip_add(level, zip, entry, buf, n) == 1;
}

// Extracts every entry under dir (which ends with '/'): 1, -1 when the archive can't be read, -2 when an entry fails.
int zipEX(const char *zip, const char *dir, int *count, void *fb, int fbn, int *progress, const char *password)
{
	Zip z;
	if (!zopen(&z, zip, fb, fbn)) return -1;
	int res = 1;
	char path[4096];
	const u8 *e = z.cd;
	for (unsigned i = 0; i < z.count && res == 1; e = next(e), i++)
	{
		snprintf(path, sizeof path, "%s%.*s", dir, (int)rd16(e + 28), e + 46);
		for (char *p = path + 1; *p; p++)
			if (*p == '/') { *p = 0; mkdir(path, 0755); *p = '/'; }
		long n;
		u8 *d = path[strlen(path) - 1] == '/' ? NULL : entry_data(&z, e, &n);
		FILE *f = d ? fopen(path, "wb") : NULL;
		if (f) { fwrite(d, 1, n, f); fclose(f); }
		else if (path[strlen(path) - 1] != '/') res = -2;
		free(d);
		if (count) (*count)++;
		if (progress) *progress += rd32(e + 20);
	}
	if (progress) *progress = z.n;
	zclose(&z);
	return res;
}

// The entry count into info[0]; returns the length of the newline-separated names zipGetInfo gives.
int zipGetInfoA(const char *zip, int *info, void *fb, int fbn)
{
	Zip z;
	if (!zopen(&z, zip, fb, fbn)) return -1;
	int len = 0;
	const u8 *e = z.cd;
	for (unsigned i = 0; i < z.count; e = next(e), i++) len += rd16(e + 28) + 1;
	info[0] = z.count;
	zclose(&z);
	return len;
}

char *zipGetInfo(const char *zip, int len, unsigned *sizes, unsigned *dates, void *fb, int fbn)
{
	Zip z;
	if (!zopen(&z, zip, fb, fbn)) return NULL;
	char *s = malloc(len + 1), *p = s;
	const u8 *e = z.cd;
	for (unsigned i = 0; i < z.count && p + rd16(e + 28) < s + len; e = next(e), i++)
	{
		memcpy(p, e + 46, rd16(e + 28)); p += rd16(e + 28); *p++ = '\n';
		sizes[i] = rd32(e + 24); dates[i] = rd32(e + 12);
	}
	*p = 0;
	zclose(&z);
	return s;
}

void releaseBuffer(void *buffer) { free(buffer); }

// Raw deflate into out after an optional 10-byte header, with an optional CRC and size footer; the deflate length.
int zipGzip(const u8 *src, int n, u8 *out, int level, int header, int footer)
{
	long cn;
	u8 *c = deflate_buf(src, n, level, -15, &cn), *p = out;
	if (header) { memcpy(p, "\x1f\x8b\x08\0\0\0\0\0\0\x03", 10); p += 10; }
	memcpy(p, c, cn); p += cn;
	if (footer) wr32(wr32(p, crc32(0, src, n)), n);
	free(c);
	return cn;
}

int zipUnGzip(const u8 *src, int n, u8 *out, int cap, int header, int footer)
{
	const u8 *p = src + (header ? 10 : 0);
	if (header && (src[3] & 4)) p += 2 + rd16(p);
	if (header && (src[3] & 8)) p += strlen((const char *)p) + 1;
	if (header && (src[3] & 16)) p += strlen((const char *)p) + 1;
	if (header && (src[3] & 2)) p += 2;
	return inflate_to(p, n - (p - src), -15, &out, cap);
}

int zipUnGzip2(const u8 *src, int n, u8 *out, int cap) { return zipUnGzip(src, n, out, cap, 1, 1); }

u8 *zipCompressBuffer(const u8 *src, int n, int level, int *outn)
{
	long cn;
	u8 *c = deflate_buf(src, n, level, 15, &cn);
	*outn = cn;
	return c;
}

u8 *zipDecompressBuffer(const u8 *src, int n, int *outn)
{
	u8 *o = NULL;
	long r = inflate_to(src, n, 15, &o, 0);
	*outn = r < 0 ? 0 : r;
	return o;
}
