/*
 * Stand-in for the Windows DLLs that RecycleBinC calls (user32, shell32, kernel32, gdi32, dwmapi,
 * shcore, powrprof, advapi32, ntdll), on a host without Windows. Mono loads it through the dllmap
 * lines of RecycleBinC.exe.config.
 *
 * The recycle bin functions do the real work on the stand-in bin: the folder
 * "<drive root>$RECYCLE.BIN" (here the only drive is "/"); one deleted item is a pair "$R<id><ext>"
 * (the file or folder) and "$I<id><ext>" (its record in Windows' version 2 layout: int64 2, int64
 * size, int64 FILETIME of deletion, int32 length, UTF-16 original path + NUL).
 * Windows are the X11 windows of the display (a window handle is an X window id), and the screen
 * is the X root window. The rest answers as a plain desktop would: 96 DPI, no screen saver, no
 * cloaked windows, no suspend or device events.
 */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <ftw.h>
#include <limits.h>
#include <pthread.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/syscall.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

typedef int BOOL;
typedef uint16_t WCHAR;
typedef void *HANDLE;
typedef uint32_t DWORD;

#define S_OK 0
#define E_INVALIDARG ((int)0x80070057)
#define E_FAIL ((int)0x80004005)
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87

extern char **environ;

/* ------------------------------------------------------------------ strings */

/* UTF-16 (NUL-terminated, or len units) to a malloc'd UTF-8 string. */
static char *w2u(const WCHAR *w, int len)
{
	if (!w) return NULL;
	if (len < 0) for (len = 0; w[len]; len++);
	char *s = malloc(len * 3 + 1), *p = s;
	for (int i = 0; i < len; i++) {
		uint32_t c = w[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < len && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
		if (c < 0x80) *p++ = c;
		else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
		else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
	}
	*p = 0;
	return s;
}

/* UTF-8 to UTF-16 into buf (max units incl. NUL); returns the units written without the NUL. */
static int u2w(const char *s, WCHAR *buf, int max)
{
	int n = 0;
	const unsigned char *p = (const unsigned char *)s;
	while (*p && n < max - 1) {
		uint32_t c = *p++;
		if (c >= 0xF0) { c = (c & 7) << 18 | (p[0] & 0x3F) << 12 | (p[1] & 0x3F) << 6 | (p[2] & 0x3F); p += 3; }
		else if (c >= 0xE0) { c = (c & 15) << 12 | (p[0] & 0x3F) << 6 | (p[1] & 0x3F); p += 2; }
		else if (c >= 0xC0) { c = (c & 31) << 6 | (p[0] & 0x3F); p += 1; }
		if (c >= 0x10000) {
			if (n + 2 >= max) break;
			c -= 0x10000;
			buf[n++] = 0xD800 + (c >> 10);
			buf[n++] = 0xDC00 + (c & 0x3FF);
		} else {
			buf[n++] = c;
		}
	}
	if (max > 0) buf[n] = 0;
	return n;
}

/* This library's own folder (where RecycleBinC.exe and the stand-in files are). */
static void own_dir(char *dir, size_t size)
{
	Dl_info info;
	dir[0] = 0;
	if (dladdr((void *)own_dir, &info) && info.dli_fname) {
		snprintf(dir, size, "%s", info.dli_fname);
		char *slash = strrchr(dir, '/');
		if (slash) *slash = 0;
	}
}

/* A program found on PATH, or NULL. */
static char *find_on_path(const char *name, char *out, size_t size)
{
	const char *path = getenv("PATH");
	if (!path) return NULL;
	char *copy = strdup(path), *save = NULL;
	for (char *dir = strtok_r(copy, ":", &save); dir; dir = strtok_r(NULL, ":", &save)) {
		snprintf(out, size, "%s/%s", *dir ? dir : ".", name);
		if (access(out, X_OK) == 0) { free(copy); return out; }
	}
	free(copy);
	return NULL;
}

static int spawn_wait(char *const argv[], BOOL wait)
{
	pid_t pid;
	if (posix_spawnp(&pid, argv[0], NULL, NULL, argv, environ) != 0) return -1;
	if (!wait) return 0;
	int status;
	if (waitpid(pid, &status, 0) < 0) return -1;
	return WIFEXITED(status) ? WEXITSTATUS(status) : -1;
}

/* ---------------------------------------------------------- recycle bin */

#define BIN_DIR "/$RECYCLE.BIN"

/*
 * The bin folder of a root such as "/" or "X:\" (X names the drive; the only drive is "/").
 * NULL for a drive that does not exist.
 */
static char *bin_dir(const WCHAR *root, char *out, size_t size)
{
	char *r = w2u(root, -1);
	BOOL ok = r && r[0] == '/';
	free(r);
	if (!ok) return NULL;
	snprintf(out, size, "%s", BIN_DIR);
	return out;
}

static int64_t g_total;
static int add_size(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
	(void)path; (void)ftw;
	if (flag == FTW_F) g_total += st->st_size;
	return 0;
}

static int64_t tree_size(const char *path)
{
	g_total = 0;
	nftw(path, add_size, 16, FTW_PHYS);
	return g_total;
}

static int remove_one(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
	(void)st; (void)flag; (void)ftw;
	return remove(path);
}

static int remove_tree(const char *path)
{
	struct stat st;
	if (lstat(path, &st) != 0) return 0;
	return nftw(path, remove_one, 16, FTW_DEPTH | FTW_PHYS);
}

/* Calls fn for every record "$I..." of the bin that has its "$R..." item. */
static void each_item(const char *bin, void (*fn)(const char *rec, const char *item, void *ctx), void *ctx)
{
	DIR *d = opendir(bin);
	if (!d) return;
	struct dirent *e;
	while ((e = readdir(d))) {
		if (strncmp(e->d_name, "$I", 2) != 0) continue;
		char rec[PATH_MAX], item[PATH_MAX];
		snprintf(rec, sizeof rec, "%s/%s", bin, e->d_name);
		snprintf(item, sizeof item, "%s/$R%s", bin, e->d_name + 2);
		struct stat st;
		if (lstat(item, &st) == 0) fn(rec, item, ctx);
	}
	closedir(d);
}

static void count_item(const char *rec, const char *item, void *ctx)
{
	(void)item;
	int64_t *acc = ctx, head[2];
	FILE *f = fopen(rec, "rb");
	if (!f) return;
	if (fread(head, 8, 2, f) == 2) { acc[0] += head[1]; acc[1]++; }
	fclose(f);
}

static void empty_item(const char *rec, const char *item, void *ctx)
{
	(void)ctx;
	remove_tree(item);
	remove(rec);
}

typedef struct {
	DWORD cbSize;
	int64_t i64Size;
	int64_t i64NumItems;
} SHQUERYRBINFO;

int SHQueryRecycleBinW(const WCHAR *root, SHQUERYRBINFO *info)
{
	char bin[PATH_MAX];
	if (!info || info->cbSize != sizeof *info) return E_INVALIDARG;
	if (!bin_dir(root, bin, sizeof bin)) return E_INVALIDARG;
	int64_t acc[2] = { 0, 0 };
	each_item(bin, count_item, acc);
	info->i64Size = acc[0];
	info->i64NumItems = acc[1];
	return S_OK;
}

int SHEmptyRecycleBinW(HANDLE hwnd, const WCHAR *root, DWORD flags)
{
	(void)hwnd; (void)flags;
	char bin[PATH_MAX];
	static const WCHAR all[] = { '/', 0 };
	if (!bin_dir(root && root[0] ? root : all, bin, sizeof bin)) return E_INVALIDARG;
	each_item(bin, empty_item, NULL);
	return S_OK;
}

typedef struct {
	HANDLE hwnd;
	unsigned int wFunc;
	const WCHAR *pFrom;
	const WCHAR *pTo;
	unsigned short fFlags;
	BOOL fAnyOperationsAborted;
	HANDLE hNameMappings;
	const WCHAR *lpszProgressTitle;
} SHFILEOPSTRUCTW;

#define FO_DELETE 3
#define FOF_ALLOWUNDO 0x40
#define DE_INVALIDFILES 0x7C

/* Moves one file or folder into its drive's bin and writes its record. */
static int recycle(const char *path)
{
	char full[PATH_MAX], item[PATH_MAX + 32], rec[PATH_MAX + 32], id[8];
	const char *bin = BIN_DIR;
	struct stat st;
	if (!realpath(path, full) || lstat(full, &st) != 0) return ERROR_FILE_NOT_FOUND;
	mkdir(bin, 0777);
	const char *name = strrchr(full, '/') + 1;
	const char *ext = S_ISDIR(st.st_mode) ? NULL : strrchr(name, '.');
	if (ext == name) ext = NULL;
	static const char chars[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
	do {
		for (int i = 0; i < 6; i++) id[i] = chars[rand() % 36];
		id[6] = 0;
		snprintf(item, sizeof item, "%s/$R%s%s", bin, id, ext ? ext : "");
		snprintf(rec, sizeof rec, "%s/$I%s%s", bin, id, ext ? ext : "");
	} while (lstat(item, &st) == 0 || lstat(rec, &st) == 0);

	int64_t size = tree_size(full);
	if (rename(full, item) != 0) {
		if (errno != EXDEV) return errno;
		char *argv[] = { "mv", "-T", full, item, NULL };
		if (spawn_wait(argv, 1) != 0) return EXDEV;
	}
	WCHAR wpath[PATH_MAX];
	int32_t len = u2w(full, wpath, PATH_MAX) + 1;
	struct timespec now;
	clock_gettime(CLOCK_REALTIME, &now);
	int64_t head[3] = { 2, size, (int64_t)now.tv_sec * 10000000 + now.tv_nsec / 100 + 116444736000000000LL };
	FILE *f = fopen(rec, "wb");
	if (!f) return errno;
	fwrite(head, 8, 3, f);
	fwrite(&len, 4, 1, f);
	fwrite(wpath, 2, len, f);
	fclose(f);
	return 0;
}

int SHFileOperationW(SHFILEOPSTRUCTW *op)
{
	if (!op || !op->pFrom) return ERROR_INVALID_PARAMETER;
	if (op->wFunc != FO_DELETE) return ERROR_INVALID_PARAMETER;
	static int seeded;
	if (!seeded) { srand(time(NULL) ^ getpid()); seeded = 1; }
	int ret = 0;
	for (const WCHAR *w = op->pFrom; *w; ) {
		int len = 0;
		while (w[len]) len++;
		char *path = w2u(w, len);
		int r;
		if (op->fFlags & FOF_ALLOWUNDO) {
			r = recycle(path);
		} else {
			struct stat st;
			r = lstat(path, &st) == 0 ? (remove_tree(path) == 0 ? 0 : errno) : ERROR_FILE_NOT_FOUND;
		}
		if (r && !ret) ret = r == ERROR_FILE_NOT_FOUND ? DE_INVALIDFILES : r;
		free(path);
		w += len + 1;
	}
	op->fAnyOperationsAborted = 0;
	return ret;
}

/* ---------------------------------------------------------------- shell */

typedef struct {
	DWORD cbSize;
	HANDLE hIcon;
	int iSysImageIndex;
	int iIcon;
	WCHAR szPath[260];
} SHSTOCKICONINFO;

#define SIID_RECYCLER 31
#define SIID_RECYCLERFULL 32

/* The bin icons are in the stand-in icon library shell32.dll, at the indexes of Windows' own. */
int SHGetStockIconInfo(int siid, unsigned int flags, SHSTOCKICONINFO *sii)
{
	(void)flags;
	if (!sii || (siid != SIID_RECYCLER && siid != SIID_RECYCLERFULL)) return E_INVALIDARG;
	char dir[PATH_MAX], path[PATH_MAX + 16];
	own_dir(dir, sizeof dir);
	snprintf(path, sizeof path, "%s/shell32.dll", dir);
	sii->hIcon = NULL;
	sii->iSysImageIndex = siid;
	sii->iIcon = siid;
	u2w(path, sii->szPath, 260);
	return S_OK;
}

int SHGetSpecialFolderLocation(HANDLE hwnd, int csidl, void **ppidl)
{
	(void)hwnd; (void)csidl;
	*ppidl = calloc(1, 2);  /* the empty item id list: the desktop */
	return S_OK;
}

BOOL SHGetPathFromIDListW(void *pidl, WCHAR *path)
{
	(void)pidl;
	if (path) path[0] = 0;
	return 0;
}

static unsigned int g_notify_id;

unsigned int SHChangeNotifyRegister(HANDLE hwnd, int sources, long events, unsigned int msg, int entries, void *entry)
{
	(void)hwnd; (void)sources; (void)events; (void)msg; (void)entries; (void)entry;
	return ++g_notify_id;
}

BOOL SHChangeNotifyDeregister(unsigned int id) { return id != 0; }

/* Opens a file or a shell object with the Explorer stand-in found on PATH ("explorer.exe"). */
HANDLE ShellExecuteW(HANDLE hwnd, const WCHAR *op, const WCHAR *file, const WCHAR *params, const WCHAR *dir, int show)
{
	(void)hwnd; (void)params; (void)dir; (void)show;
	char exe[PATH_MAX];
	if (!find_on_path("explorer.exe", exe, sizeof exe)) return (HANDLE)2;
	char *sop = w2u(op, -1), *sfile = w2u(file, -1);
	char arg[PATH_MAX * 2];
	snprintf(arg, sizeof arg, "/%s,%s", sop && *sop ? sop : "open", sfile ? sfile : "");
	char *argv[] = { exe, arg, NULL };
	int r = spawn_wait(argv, 0);
	free(sop); free(sfile);
	return (HANDLE)(intptr_t)(r == 0 ? 42 : 2);
}

/* The program that opens a document: for a .pdf, the viewer stand-in "pdfviewer.exe" on PATH. */
HANDLE FindExecutableW(const WCHAR *file, const WCHAR *dir, WCHAR *result)
{
	(void)dir;
	char *path = w2u(file, -1), exe[PATH_MAX];
	struct stat st;
	result[0] = 0;
	int r = 42;
	if (!path || stat(path, &st) != 0) r = ERROR_FILE_NOT_FOUND;
	else if (!strrchr(path, '.') || strcasecmp(strrchr(path, '.'), ".pdf") != 0
			|| !find_on_path("pdfviewer.exe", exe, sizeof exe)) r = 31;
	else u2w(exe, result, 260);
	free(path);
	return (HANDLE)(intptr_t)r;
}

/* ------------------------------------------------------------ X11 windows */

static Display *g_dpy;
static pthread_mutex_t g_xlock = PTHREAD_MUTEX_INITIALIZER;

static Display *dpy(void)
{
	if (!g_dpy) g_dpy = XOpenDisplay(NULL);
	return g_dpy;
}

static int ignore_xerror(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

static void xlock(void)
{
	pthread_mutex_lock(&g_xlock);
	XSetErrorHandler(ignore_xerror);
}

static void xunlock(void)
{
	if (g_dpy) XSync(g_dpy, False);
	pthread_mutex_unlock(&g_xlock);
}

/* The top-level window (a child of the root) that holds w. */
static Window toplevel(Window w)
{
	Display *d = dpy();
	Window root, parent, *kids;
	unsigned int n;
	if (!d || !w) return 0;
	for (;;) {
		if (!XQueryTree(d, w, &root, &parent, &kids, &n)) return 0;
		if (kids) XFree(kids);
		if (parent == root || parent == 0) return w;
		w = parent;
	}
}

static unsigned char *get_prop(Window w, const char *name, Atom type, unsigned long *count)
{
	Atom actual;
	int format;
	unsigned long after;
	unsigned char *data = NULL;
	*count = 0;
	if (XGetWindowProperty(dpy(), w, XInternAtom(dpy(), name, False), 0, 1 << 16, False, type,
			&actual, &format, count, &after, &data) != Success || !data) return NULL;
	return data;
}

typedef struct { int Left, Top, Right, Bottom; } RECT;

static BOOL window_rect(Window w, RECT *r)
{
	XWindowAttributes a;
	Window child;
	int x, y;
	if (!XGetWindowAttributes(dpy(), w, &a)) return 0;
	XTranslateCoordinates(dpy(), w, a.root, 0, 0, &x, &y, &child);
	r->Left = x; r->Top = y; r->Right = x + a.width; r->Bottom = y + a.height;
	return 1;
}

typedef BOOL (*WNDENUMPROC)(HANDLE, int);

BOOL EnumWindows(WNDENUMPROC fn, int lparam)
{
	Window root, parent, *kids = NULL;
	unsigned int n = 0;
	xlock();
	BOOL ok = dpy() && XQueryTree(dpy(), DefaultRootWindow(dpy()), &root, &parent, &kids, &n);
	xunlock();
	if (!ok) return 0;
	/* XQueryTree gives bottom to top; Windows enumerates from the top. */
	for (int i = (int)n - 1; i >= 0; i--)
		if (!fn((HANDLE)kids[i], lparam)) break;
	if (kids) XFree(kids);
	return 1;
}

/* The window's process, from _NET_WM_PID or the X-Resource extension's client id. */
static pid_t window_pid(Window w)
{
	unsigned long n;
	pid_t pid = 0;
	unsigned char *p = get_prop(w, "_NET_WM_PID", XA_CARDINAL, &n);
	if (p) { pid = n ? *(unsigned long *)p : 0; XFree(p); }
	if (pid) return pid;
	typedef struct { XID client; unsigned int mask; } Spec;
	typedef struct { Spec spec; long length; void *value; } Value;
	static Status (*query)(Display *, long, Spec *, long *, Value **);
	static void (*destroy)(long, Value *);
	if (!query) {
		void *lib = dlopen("libXRes.so.1", RTLD_NOW);
		if (!lib) return 0;
		query = dlsym(lib, "XResQueryClientIds");
		destroy = dlsym(lib, "XResClientIdsDestroy");
		if (!query || !destroy) { query = NULL; return 0; }
	}
	Spec spec = { w, 2 /* XRES_CLIENT_ID_PID_MASK */ };
	long count = 0;
	Value *ids = NULL;
	if (query(dpy(), 1, &spec, &count, &ids) == Success) {
		for (long i = 0; i < count; i++)
			if (ids[i].spec.mask == 2 && ids[i].length == 4) pid = *(int32_t *)ids[i].value;
		destroy(count, ids);
	}
	return pid;
}

DWORD GetWindowThreadProcessId(HANDLE hwnd, DWORD *pid)
{
	xlock();
	pid_t p = dpy() ? window_pid((Window)hwnd) : 0;
	xunlock();
	if (pid) *pid = p;
	errno = p ? 0 : ERROR_INVALID_HANDLE;
	return p;
}

BOOL GetWindowRect(HANDLE hwnd, RECT *r)
{
	xlock();
	BOOL ok = dpy() && window_rect((Window)hwnd, r);
	xunlock();
	errno = ok ? 0 : ERROR_INVALID_HANDLE;
	return ok;
}

BOOL IsWindowVisible(HANDLE hwnd)
{
	XWindowAttributes a;
	xlock();
	BOOL ok = dpy() && XGetWindowAttributes(dpy(), (Window)hwnd, &a) && a.map_state == IsViewable;
	xunlock();
	return ok;
}

BOOL IsIconic(HANDLE hwnd) { (void)hwnd; return 0; }

#define WS_CAPTION 0x00C00000
#define WS_VISIBLE 0x10000000
#define WS_EX_TOPMOST 0x00000008

/* A caption unless Motif hints turn the decorations off (as for a borderless form). */
static int window_style(Window w, int exstyle)
{
	unsigned long n;
	int style = 0;
	if (exstyle) {
		Atom above = XInternAtom(dpy(), "_NET_WM_STATE_ABOVE", False);
		Atom *st = (Atom *)get_prop(w, "_NET_WM_STATE", XA_ATOM, &n);
		for (unsigned long i = 0; st && i < n; i++) if (st[i] == above) style |= WS_EX_TOPMOST;
		if (st) XFree(st);
		return style;
	}
	XWindowAttributes a;
	if (XGetWindowAttributes(dpy(), w, &a) && a.map_state == IsViewable) style |= WS_VISIBLE;
	long *hints = (long *)get_prop(w, "_MOTIF_WM_HINTS", AnyPropertyType, &n);
	if (!(hints && n >= 3 && (hints[0] & 2) && hints[2] == 0)) style |= WS_CAPTION;
	if (hints) XFree(hints);
	return style;
}

int GetWindowLong(HANDLE hwnd, int index)
{
	xlock();
	int style = dpy() ? window_style(toplevel((Window)hwnd), index == -20) : 0;
	xunlock();
	errno = 0;
	return style;
}

typedef struct {
	DWORD cbSize;
	RECT rcWindow, rcClient;
	DWORD dwStyle, dwExStyle, dwWindowStatus, cxWindowBorders, cyWindowBorders;
	unsigned short atomWindowType, wCreatorVersion;
} WINDOWINFO;

BOOL GetWindowInfo(HANDLE hwnd, WINDOWINFO *wi)
{
	xlock();
	Window w = (Window)hwnd;
	BOOL ok = dpy() && window_rect(w, &wi->rcWindow);
	if (ok) {
		wi->rcClient = wi->rcWindow;
		wi->dwStyle = window_style(w, 0);
		wi->dwExStyle = window_style(w, 1);
		wi->dwWindowStatus = 0;
		wi->cxWindowBorders = wi->cyWindowBorders = 0;
	}
	xunlock();
	errno = ok ? 0 : ERROR_INVALID_HANDLE;
	return ok;
}

int GetWindowTextW(HANDLE hwnd, WCHAR *buf, int max)
{
	unsigned long n;
	int len = 0;
	xlock();
	if (dpy()) {
		unsigned char *name = get_prop((Window)hwnd, "_NET_WM_NAME", XInternAtom(dpy(), "UTF8_STRING", False), &n);
		if (!name) name = get_prop((Window)hwnd, "WM_NAME", XA_STRING, &n);
		if (name) { len = u2w((char *)name, buf, max); XFree(name); }
	}
	xunlock();
	if (!len && max > 0) buf[0] = 0;
	return len;
}

BOOL SetWindowTextW(HANDLE hwnd, const WCHAR *text)
{
	char *s = w2u(text, -1);
	xlock();
	if (dpy()) XStoreName(dpy(), toplevel((Window)hwnd), s);
	xunlock();
	free(s);
	return 1;
}

intptr_t SendMessageW(HANDLE hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
	(void)hwnd; (void)msg; (void)wparam; (void)lparam;
	return 0;
}

int GetClassNameW(HANDLE hwnd, WCHAR *buf, int max)
{
	XClassHint hint = { 0 };
	int len = 0;
	xlock();
	if (dpy() && XGetClassHint(dpy(), (Window)hwnd, &hint)) {
		if (hint.res_class) len = u2w(hint.res_class, buf, max);
		if (hint.res_name) XFree(hint.res_name);
		if (hint.res_class) XFree(hint.res_class);
	}
	xunlock();
	errno = len ? 0 : ERROR_INVALID_HANDLE;
	return len;
}

HANDLE FindWindowExW(HANDLE parent, HANDLE after, const WCHAR *cls, const WCHAR *title)
{
	(void)parent; (void)after; (void)cls; (void)title;
	errno = 0;
	return NULL;  /* no shell desktop windows (Progman, WorkerW, SHELLDLL_DefView) */
}

#define GW_HWNDNEXT 2
#define GW_HWNDPREV 3

/* The top-level window just above (GW_HWNDPREV) or below (GW_HWNDNEXT) in the stacking order. */
HANDLE GetWindow(HANDLE hwnd, unsigned int cmd)
{
	Window root, parent, *kids = NULL, found = 0;
	unsigned int n = 0;
	xlock();
	Window w = dpy() ? toplevel((Window)hwnd) : 0;
	if (w && XQueryTree(dpy(), DefaultRootWindow(dpy()), &root, &parent, &kids, &n)) {
		for (unsigned int i = 0; i < n; i++) {
			if (kids[i] != w) continue;
			if (cmd == GW_HWNDPREV && i + 1 < n) found = kids[i + 1];
			if (cmd == GW_HWNDNEXT && i > 0) found = kids[i - 1];
		}
	}
	if (kids) XFree(kids);
	xunlock();
	return (HANDLE)found;
}

BOOL SetWindowPos(HANDLE hwnd, HANDLE after, int x, int y, int cx, int cy, unsigned int flags)
{
	(void)x; (void)y; (void)cx; (void)cy; (void)flags;
	xlock();
	if (dpy() && (intptr_t)after == -1) XRaiseWindow(dpy(), toplevel((Window)hwnd));
	xunlock();
	return 1;
}

HANDLE SetParent(HANDLE child, HANDLE parent) { (void)child; (void)parent; return NULL; }

HANDLE GetForegroundWindow(void)
{
	Window focus = 0;
	int revert;
	xlock();
	if (dpy()) XGetInputFocus(dpy(), &focus, &revert);
	Window w = focus > PointerRoot ? toplevel(focus) : 0;
	xunlock();
	return (HANDLE)w;
}

BOOL BringWindowToTop(HANDLE hwnd)
{
	xlock();
	if (dpy()) XRaiseWindow(dpy(), toplevel((Window)hwnd));
	xunlock();
	return 1;
}

BOOL SetForegroundWindow(HANDLE hwnd) { return BringWindowToTop(hwnd); }
HANDLE SetActiveWindow(HANDLE hwnd) { (void)hwnd; return NULL; }
BOOL AttachThreadInput(DWORD a, DWORD b, BOOL attach) { (void)a; (void)b; (void)attach; return 1; }

#define SPI_GETSCREENSAVERRUNNING 0x0072
#define SPI_GETFOREGROUNDLOCKTIMEOUT 0x2000

BOOL SystemParametersInfo(unsigned int action, unsigned int param, void *pv, unsigned int ini)
{
	(void)param; (void)ini;
	if (action == SPI_GETSCREENSAVERRUNNING) *(BOOL *)pv = 0;
	else if (action == SPI_GETFOREGROUNDLOCKTIMEOUT) *(DWORD *)pv = 0;
	return 1;
}

/* ------------------------------------------------------------ screen, gdi */

#define SCREEN_DC ((HANDLE)1)

/*
 * Without a compositor, X draws a window whose _NET_WM_WINDOW_OPACITY is 0 as if it were opaque;
 * Windows does not show it. For a capture such windows are taken off the screen by an empty shape
 * (the X Shape extension), and their own shapes are put back afterwards.
 */
typedef struct { Window w; XRectangle *rects; int n, shaped; } SAVED_SHAPE;

static int shape_transparent(Display *d, SAVED_SHAPE **saved)
{
	static int (*combine_rects)(Display *, Window, int, int, int, XRectangle *, int, int, int);
	static int (*combine_mask)(Display *, Window, int, int, int, Pixmap, int);
	static Status (*extents)(Display *, Window, Bool *, int *, int *, unsigned int *, unsigned int *,
		Bool *, int *, int *, unsigned int *, unsigned int *);
	static XRectangle *(*get_rects)(Display *, Window, int, int *, int *);
	if (!combine_rects) {
		void *lib = dlopen("libXext.so.6", RTLD_NOW);
		if (!lib) return 0;
		combine_rects = dlsym(lib, "XShapeCombineRectangles");
		combine_mask = dlsym(lib, "XShapeCombineMask");
		extents = dlsym(lib, "XShapeQueryExtents");
		get_rects = dlsym(lib, "XShapeGetRectangles");
	}
	if (*saved) {  /* put the shapes back */
		int n = 0;
		for (SAVED_SHAPE *s = *saved; s->w; s++, n++) {
			if (s->shaped) combine_rects(d, s->w, 0 /* ShapeBounding */, 0, 0, s->rects, s->n, 0 /* ShapeSet */, 0);
			else combine_mask(d, s->w, 0, 0, 0, None, 0);
			if (s->rects) XFree(s->rects);
		}
		free(*saved);
		*saved = NULL;
		return n;
	}
	Window root, parent, *kids = NULL;
	unsigned int n = 0, count = 0;
	XQueryTree(d, DefaultRootWindow(d), &root, &parent, &kids, &n);
	*saved = calloc(n + 1, sizeof(SAVED_SHAPE));
	for (unsigned int i = 0; i < n; i++) {
		unsigned long m;
		XWindowAttributes a;
		long *op = (long *)get_prop(kids[i], "_NET_WM_WINDOW_OPACITY", XA_CARDINAL, &m);
		int transparent = op && m == 1 && op[0] == 0;
		if (op) XFree(op);
		if (!transparent || !XGetWindowAttributes(d, kids[i], &a) || a.map_state != IsViewable) continue;
		SAVED_SHAPE *s = &(*saved)[count++];
		Bool bshaped, cshaped;
		int x, y;
		unsigned int w, h;
		s->w = kids[i];
		extents(d, s->w, &bshaped, &x, &y, &w, &h, &cshaped, &x, &y, &w, &h);
		s->shaped = bshaped;
		if (bshaped) { int order; s->rects = get_rects(d, s->w, 0, &s->n, &order); }
		combine_rects(d, s->w, 0, 0, 0, NULL, 0, 0, 0);
	}
	if (kids) XFree(kids);
	XSync(d, False);
	return count;
}

HANDLE GetDC(HANDLE hwnd) { return hwnd ? hwnd : SCREEN_DC; }
int ReleaseDC(HANDLE hwnd, HANDLE hdc) { (void)hwnd; (void)hdc; return 1; }

/*
 * Copies the screen (the X root window) into the destination. Under Mono a Graphics' HDC is
 * libgdiplus' GpGraphics, so the pixels are drawn into it with GDI+.
 */
BOOL BitBlt(HANDLE hdc, int x, int y, int w, int h, HANDLE src, int sx, int sy, DWORD rop)
{
	(void)src; (void)rop;
	static int (*create)(int, int, int, int, void *, void **);
	static int (*draw)(void *, void *, int, int, int, int);
	static int (*dispose)(void *);
	static int (*getdc)(void *, void **), (*releasedc)(void *, void *);
	if (!create) {
		void *lib = dlopen("libgdiplus.so.0", RTLD_NOW);
		if (!lib) { errno = ERROR_INVALID_HANDLE; return 0; }
		create = dlsym(lib, "GdipCreateBitmapFromScan0");
		draw = dlsym(lib, "GdipDrawImageRectI");
		dispose = dlsym(lib, "GdipDisposeImage");
		getdc = dlsym(lib, "GdipGetDC");
		releasedc = dlsym(lib, "GdipReleaseDC");
	}
	if (w <= 0 || h <= 0) return 1;
	xlock();
	Display *d = dpy();
	XImage *img = NULL;
	uint32_t *pix = calloc((size_t)w * h, 4);
	if (d) {
		Window root = DefaultRootWindow(d);
		XWindowAttributes a;
		XGetWindowAttributes(d, root, &a);
		/* Only the part on the screen can be read; the rest stays black. */
		int x0 = sx < 0 ? 0 : sx, y0 = sy < 0 ? 0 : sy;
		int x1 = sx + w > a.width ? a.width : sx + w, y1 = sy + h > a.height ? a.height : sy + h;
		SAVED_SHAPE *saved = NULL;
		shape_transparent(d, &saved);
		if (x1 > x0 && y1 > y0) img = XGetImage(d, root, x0, y0, x1 - x0, y1 - y0, AllPlanes, ZPixmap);
		shape_transparent(d, &saved);
		if (img) {
			for (int j = 0; j < img->height; j++)
				for (int i = 0; i < img->width; i++)
					pix[(size_t)(j + y0 - sy) * w + (i + x0 - sx)] = 0xFF000000 | (XGetPixel(img, i, j) & 0xFFFFFF);
			XDestroyImage(img);
		}
	}
	xunlock();
	void *bmp = NULL;
	BOOL ok = d && create(w, h, w * 4, 0x0026200A /* PixelFormat32bppARGB */, pix, &bmp) == 0;
	if (ok) {
		/* GDI+ draws nothing on a Graphics whose DC is out, so it is taken back for the drawing. */
		void *dc;
		releasedc(hdc, hdc);
		ok = draw(hdc, bmp, x, y, w, h) == 0;
		getdc(hdc, &dc);
		dispose(bmp);
	}
	free(pix);
	errno = ok ? 0 : ERROR_INVALID_HANDLE;
	return ok;
}

typedef struct { int cbSize, flags; HANDLE hCursor; int x, y; } CURSORINFO;

BOOL GetCursorInfo(CURSORINFO *ci)
{
	ci->flags = 0;  /* the cursor is not captured */
	ci->hCursor = NULL;
	ci->x = ci->y = 0;
	errno = 0;
	return 1;
}

HANDLE CopyIcon(HANDLE icon) { return icon; }
BOOL GetIconInfo(HANDLE icon, void *info) { (void)icon; (void)info; errno = ERROR_INVALID_HANDLE; return 0; }
/* Under Mono an HICON is a GDI+ image that Mono owns. */
BOOL DestroyIcon(HANDLE icon) { (void)icon; return 1; }
BOOL DeleteObject(HANDLE obj) { (void)obj; return 1; }
HANDLE MonitorFromPoint(int64_t pt, DWORD flags) { (void)pt; (void)flags; return (HANDLE)1; }

int GetDpiForMonitor(HANDLE mon, int type, int *dx, int *dy)
{
	(void)mon; (void)type;
	*dx = *dy = 96;
	return S_OK;
}

int DwmGetWindowAttribute(HANDLE hwnd, DWORD attr, int *value, DWORD size)
{
	(void)hwnd; (void)attr; (void)size;
	*value = 0;  /* not cloaked */
	return S_OK;
}

DWORD GetGuiResources(HANDLE proc, DWORD flags) { (void)proc; (void)flags; errno = 0; return 0; }
BOOL UnregisterDeviceNotification(HANDLE h) { (void)h; return 1; }

/* --------------------------------------------------------------- kernel32 */

void SetLastError(DWORD code) { errno = code; }
DWORD GetCurrentThreadId(void) { return (DWORD)syscall(SYS_gettid); }
HANDLE GetCurrentProcess(void) { return (HANDLE)-1; }
BOOL CloseHandle(HANDLE h) { (void)h; return 1; }

/* A module is only needed for its resources: the handle names the file. */
HANDLE LoadLibraryW(const WCHAR *name)
{
	char *path = w2u(name, -1);
	if (!path || access(path, R_OK) != 0) { free(path); errno = ERROR_FILE_NOT_FOUND; return NULL; }
	return path;
}

HANDLE LoadLibraryExW(const WCHAR *name, HANDLE file, DWORD flags) { (void)file; (void)flags; return LoadLibraryW(name); }
BOOL FreeLibrary(HANDLE h) { free(h); return 1; }

BOOL EnumResourceNames(HANDLE module, intptr_t type, void *fn, intptr_t lparam)
{
	(void)module; (void)type; (void)fn; (void)lparam;
	errno = 1813;  /* ERROR_RESOURCE_TYPE_NOT_FOUND */
	return 0;
}

/* Half-width katakana U+FF61..U+FF9F and the full-width characters they stand for. */
static const WCHAR kana[] = {
	0x3002, 0x300C, 0x300D, 0x3001, 0x30FB, 0x30F2, 0x30A1, 0x30A3, 0x30A5, 0x30A7, 0x30A9, 0x30E3,
	0x30E5, 0x30E7, 0x30C3, 0x30FC, 0x30A2, 0x30A4, 0x30A6, 0x30A8, 0x30AA, 0x30AB, 0x30AD, 0x30AF,
	0x30B1, 0x30B3, 0x30B5, 0x30B7, 0x30B9, 0x30BB, 0x30BD, 0x30BF, 0x30C1, 0x30C4, 0x30C6, 0x30C8,
	0x30CA, 0x30CB, 0x30CC, 0x30CD, 0x30CE, 0x30CF, 0x30D2, 0x30D5, 0x30D8, 0x30DB, 0x30DE, 0x30DF,
	0x30E0, 0x30E1, 0x30E2, 0x30E4, 0x30E6, 0x30E8, 0x30E9, 0x30EA, 0x30EB, 0x30EC, 0x30ED, 0x30EF,
	0x30F3, 0x309B, 0x309C,
};

static int half_kana(WCHAR c)
{
	for (int i = 0; i < (int)(sizeof kana / sizeof kana[0]); i++) if (kana[i] == c) return 0xFF61 + i;
	return 0;
}

#define LCMAP_HALFWIDTH 0x00400000
#define LCMAP_FULLWIDTH 0x00800000

/* The width conversions of LCMapString; a voiced kana takes two half-width characters. */
int LCMapStringW(int locale, DWORD flags, const WCHAR *src, int cch, WCHAR *dst, int max)
{
	(void)locale;
	if (cch < 0) for (cch = 0; src[cch]; cch++);
	int n = 0;
	for (int i = 0; i < cch && n < max; i++) {
		WCHAR c = src[i], out[2] = { c, 0 };
		if (flags & LCMAP_HALFWIDTH) {
			int h;
			if (c >= 0xFF01 && c <= 0xFF5E) out[0] = c - 0xFEE0;
			else if (c == 0x3000) out[0] = ' ';
			else if ((h = half_kana(c))) out[0] = h;
			else if (c == 0x30F4) { out[0] = 0xFF73; out[1] = 0xFF9E; }
			else if ((h = half_kana(c - 1)) && c >= 0x30AC && c <= 0x30DD) { out[0] = h; out[1] = 0xFF9E; }
			else if ((h = half_kana(c - 2)) && c >= 0x30D1 && c <= 0x30DD) { out[0] = h; out[1] = 0xFF9F; }
		} else if (flags & LCMAP_FULLWIDTH) {
			if (c >= 0x21 && c <= 0x7E) out[0] = c + 0xFEE0;
			else if (c == ' ') out[0] = 0x3000;
			else if (c >= 0xFF61 && c <= 0xFF9F) {
				out[0] = kana[c - 0xFF61];
				WCHAR next = i + 1 < cch ? src[i + 1] : 0;
				if (next == 0xFF9E && (out[0] == 0x30A6 || (out[0] >= 0x30AB && out[0] <= 0x30DB))) {
					out[0] = out[0] == 0x30A6 ? 0x30F4 : out[0] + 1; i++;
				} else if (next == 0xFF9F && out[0] >= 0x30CF && out[0] <= 0x30DB) {
					out[0] += 2; i++;
				}
			}
		}
		dst[n++] = out[0];
		if (out[1] && n < max) dst[n++] = out[1];
	}
	return n;
}

BOOL QueryUnbiasedInterruptTime(uint64_t *t)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	*t = (uint64_t)ts.tv_sec * 10000000 + ts.tv_nsec / 100;
	return 1;
}

#define STATUS_INFO_LENGTH_MISMATCH 0xC0000004u
#define SystemProcessorCycleTimeInformation 108

/* Per logical processor: the CPU time it has run (from /proc/stat), in 100 ns units. */
uint32_t NtQuerySystemInformation(int cls, void *buf, int len, int *ret)
{
	if (cls != SystemProcessorCycleTimeInformation) return 0xC0000003u;  /* INVALID_INFO_CLASS */
	long cpus = sysconf(_SC_NPROCESSORS_CONF);
	if (ret) *ret = (int)(cpus * 8);
	if (len < cpus * 8) return STATUS_INFO_LENGTH_MISMATCH;
	int64_t *out = buf;
	memset(out, 0, cpus * 8);
	FILE *f = fopen("/proc/stat", "r");
	char line[512];
	long hz = sysconf(_SC_CLK_TCK);
	while (f && fgets(line, sizeof line, f)) {
		int cpu;
		unsigned long long user, nice, sys, idle, iowait, irq, softirq;
		if (sscanf(line, "cpu%d %llu %llu %llu %llu %llu %llu %llu", &cpu, &user, &nice, &sys, &idle, &iowait, &irq, &softirq) == 8
				&& cpu >= 0 && cpu < cpus)
			out[cpu] = (int64_t)((user + nice + sys + irq + softirq) * (10000000 / hz));
	}
	if (f) fclose(f);
	return 0;
}

/* ------------------------------------------------------ advapi32, powrprof */

/*
 * Waits for a change of a registry key. Mono's registry has no native key handles (the handle
 * here is 0) and nothing signals a change, so a synchronous wait lasts until Mono interrupts the
 * thread (Thread.Abort, or the end of the program), through the interrupt hook of Mono's runtime.
 */
static pthread_mutex_t g_regm = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_regc = PTHREAD_COND_INITIALIZER;

static void reg_wake(void *woken)
{
	pthread_mutex_lock(&g_regm);
	*(int *)woken = 1;
	pthread_cond_broadcast(&g_regc);
	pthread_mutex_unlock(&g_regm);
}

int RegNotifyChangeKeyValue(HANDLE key, BOOL subtree, DWORD filter, HANDLE event, BOOL async)
{
	(void)key; (void)subtree; (void)filter; (void)event;
	if (async) return 0;
	void (*install)(void (*)(void *), void *, int *) = dlsym(RTLD_DEFAULT, "mono_thread_info_install_interrupt");
	void (*uninstall)(int *) = dlsym(RTLD_DEFAULT, "mono_thread_info_uninstall_interrupt");
	int woken = 0, interrupted = 0;
	if (install) install(reg_wake, &woken, &interrupted);
	if (!interrupted) {
		pthread_mutex_lock(&g_regm);
		while (!woken) pthread_cond_wait(&g_regc, &g_regm);
		pthread_mutex_unlock(&g_regm);
	}
	if (uninstall) uninstall(&interrupted);
	return 0;
}

typedef int (*DEVICE_NOTIFY_CALLBACK_ROUTINE)(void *context, int type, void *setting);
typedef struct { DEVICE_NOTIFY_CALLBACK_ROUTINE callback; void *context; } DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS;

static DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS g_power;

DWORD PowerRegisterSuspendResumeNotification(DWORD flags, DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS *recipient, HANDLE *handle)
{
	if (flags != 2 /* DEVICE_NOTIFY_CALLBACK */ || !recipient || !handle) { errno = ERROR_INVALID_PARAMETER; return ERROR_INVALID_PARAMETER; }
	g_power = *recipient;
	*handle = &g_power;
	return 0;
}

DWORD PowerUnregisterSuspendResumeNotification(HANDLE handle)
{
	if (handle == &g_power) g_power.callback = NULL;
	return 0;
}

/*
 * What Windows does on a suspend (PBT_APMSUSPEND 4) or an automatic resume (PBT_APMRESUMEAUTOMATIC
 * 0x12): call the registered routine. This host never suspends on its own; the tests call this.
 */
int winstub_power_broadcast(int type)
{
	return g_power.callback ? g_power.callback(g_power.context, type, NULL) : -1;
}
