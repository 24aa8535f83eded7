/*
 * Stand-in for the Win32 drawing calls (gdi32, user32, comdlg32) that Raldator.Gdi makes and that
 * Mono lacks. Mono maps the DllImports here through Raldator.Gdi.dll.config.
 *
 * Under Mono, Graphics.GetHdc() hands out the libgdiplus graphics itself as the "HDC", and
 * Bitmap.GetHbitmap() a libgdiplus bitmap as the "HBITMAP". The functions below keep the GDI
 * objects (brushes, pens, fonts, regions, memory DCs) and each DC's state (selected objects,
 * path, graphics mode) in plain tables, and draw through the libgdiplus calls on that graphics,
 * so what is drawn ends up on the control or bitmap the Graphics belongs to. Paths and regions are
 * kept in device coordinates as in GDI. GradientFill is rasterized here. InvertRect has no XOR
 * in libgdiplus and darkens the rectangle instead. ChooseFont answers as a cancelled dialog.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <math.h>

typedef int BOOL;
typedef struct { int x, y; } POINT;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y, w, h; } GPRECT;
typedef struct { float m11, m12, m21, m22, dx, dy; } XFORM;
typedef struct { int x, y; uint16_t red, green, blue, alpha; } TRIVERTEX;
typedef struct { uint32_t style, color, hatch; } LOGBRUSH;

/* --- libgdiplus, loaded at first use ------------------------------------------------------ */
#define GDIP_FUNCTIONS \
    F(GdipReleaseDC, (void *, void *)) \
    F(GdipGetDC, (void *, void **)) \
    F(GdipCreateSolidFill, (uint32_t, void **)) \
    F(GdipCreateTexture, (void *, int, void **)) \
    F(GdipDeleteBrush, (void *)) \
    F(GdipCreatePen1, (uint32_t, float, int, void **)) \
    F(GdipSetPenDashStyle, (void *, int)) \
    F(GdipDeletePen, (void *)) \
    F(GdipFillRectangleI, (void *, void *, int, int, int, int)) \
    F(GdipCreatePath, (int, void **)) \
    F(GdipDeletePath, (void *)) \
    F(GdipAddPathRectangleI, (void *, int, int, int, int)) \
    F(GdipAddPathEllipseI, (void *, int, int, int, int)) \
    F(GdipAddPathLine2I, (void *, const POINT *, int)) \
    F(GdipAddPathPath, (void *, void *, BOOL)) \
    F(GdipClosePathFigure, (void *)) \
    F(GdipTransformPath, (void *, void *)) \
    F(GdipFillPath, (void *, void *, void *)) \
    F(GdipDrawPath, (void *, void *, void *)) \
    F(GdipCreateMatrix, (void **)) \
    F(GdipCreateMatrix2, (float, float, float, float, float, float, void **)) \
    F(GdipGetMatrixElements, (void *, float *)) \
    F(GdipInvertMatrix, (void *)) \
    F(GdipDeleteMatrix, (void *)) \
    F(GdipGetWorldTransform, (void *, void *)) \
    F(GdipSetWorldTransform, (void *, void *)) \
    F(GdipResetWorldTransform, (void *)) \
    F(GdipCreateRegion, (void **)) \
    F(GdipCreateRegionRectI, (const GPRECT *, void **)) \
    F(GdipCreateRegionPath, (void *, void **)) \
    F(GdipCloneRegion, (void *, void **)) \
    F(GdipDeleteRegion, (void *)) \
    F(GdipCombineRegionRegion, (void *, void *, int)) \
    F(GdipTransformRegion, (void *, void *)) \
    F(GdipGetRegionBounds, (void *, void *, float *)) \
    F(GdipIsEmptyRegion, (void *, void *, BOOL *)) \
    F(GdipIsInfiniteRegion, (void *, void *, BOOL *)) \
    F(GdipGetClip, (void *, void *)) \
    F(GdipSetClipRegion, (void *, void *, int)) \
    F(GdipResetClip, (void *)) \
    F(GdipGetClipBoundsI, (void *, GPRECT *)) \
    F(GdipCreateBitmapFromScan0, (int, int, int, int, void *, void **)) \
    F(GdipCloneImage, (void *, void **)) \
    F(GdipDisposeImage, (void *)) \
    F(GdipGetImageGraphicsContext, (void *, void **)) \
    F(GdipDeleteGraphics, (void *)) \
    F(GdipDrawImageRectI, (void *, void *, int, int, int, int)) \
    F(GdipDrawImageRectRectI, (void *, void *, int, int, int, int, int, int, int, int, int, void *, void *, void *))

#define F(name, args) static int (*name) args;
GDIP_FUNCTIONS
#undef F

static void load(void)
{
    static int done = 0;
    void *lib;
    if (done) return;
    done = 1;
    lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
    if (!lib) lib = dlopen("libgdiplus.so", RTLD_LAZY);
    if (!lib) lib = dlopen("libgdiplus.dylib", RTLD_LAZY);
#define F(name, args) *(void **)&name = lib ? dlsym(lib, #name) : NULL;
    GDIP_FUNCTIONS
#undef F
}

enum { UnitPixel = 2, CombineReplace = 0, CombineIntersect = 1, CombineUnion = 2, CombineXor = 3,
       CombineExclude = 4, WrapTile = 0, Format32bppArgb = 0x26200A };

/* --- GDI objects -------------------------------------------------------------------------- */
enum { OBJ_PEN = 1, OBJ_BRUSH = 2, OBJ_DC = 3, OBJ_FONT = 6, OBJ_REGION = 8 };

typedef struct Obj {
    void *handle;        /* a number, never reused, so a handle deleted twice finds nothing */
    int type;
    uint32_t color;      /* COLORREF of pens and brushes */
    int style;           /* brush or pen style */
    int width;           /* pen width */
    void *image;         /* pattern brush bitmap, or the bitmap selected into a memory DC */
    void *region;        /* GpRegion of a region */
    struct Obj *next;
} Obj;

static Obj *objects = NULL;
static intptr_t last_handle = 0x1000;

/* Bitmaps from GetHbitmap that went into a pattern brush or a memory DC, for DeleteObject. */
static void *bitmaps[256];

static void note_bitmap(void *bitmap)
{
    int i;
    for (i = 0; i < 256; i++)
        if (bitmaps[i] == bitmap) return;
    for (i = 0; i < 256; i++)
        if (!bitmaps[i]) { bitmaps[i] = bitmap; return; }
}

static Obj *new_obj(int type)
{
    Obj *o = calloc(1, sizeof(Obj));
    o->handle = (void *)++last_handle;
    o->type = type;
    o->next = objects;
    objects = o;
    return o;
}

static Obj *find_obj(void *handle)
{
    Obj *o;
    for (o = objects; o; o = o->next)
        if (o->handle == handle) return o;
    return NULL;
}

static void free_obj(Obj *obj)
{
    Obj **p;
    for (p = &objects; *p; p = &(*p)->next)
        if (*p == obj) { *p = obj->next; break; }
    if (obj->type == OBJ_REGION && obj->region) GdipDeleteRegion(obj->region);
    if (obj->type == OBJ_BRUSH && obj->image) GdipDisposeImage(obj->image);
    free(obj);
}

static Obj *find_type(void *handle, int type)
{
    Obj *o = find_obj(handle);
    return o && o->type == type ? o : NULL;
}

/* --- DC state, one entry per graphics handed in as HDC ------------------------------------ */
typedef struct Dc {
    void *hdc;
    void *brush, *pen, *font;
    void *path;          /* GpPath in device coordinates; NULL when there is none */
    int mode;            /* graphics mode, 1 compatible, 2 advanced */
    struct Dc *next;
} Dc;

static Dc *dcs = NULL;

static Dc *dc_state(void *hdc)
{
    Dc *d, **last;
    int count = 0;
    for (d = dcs; d; d = d->next)
        if (d->hdc == hdc) return d;
    /* A graphics lives for one paint or so: the oldest of more than 64 states is dropped. */
    for (last = &dcs; *last; last = &(*last)->next)
        if (++count == 64) {
            if ((*last)->path) GdipDeletePath((*last)->path);
            free(*last);
            *last = NULL;
            break;
        }
    d = calloc(1, sizeof(Dc));
    d->hdc = hdc;
    d->mode = 1;
    d->next = dcs;
    dcs = d;
    return d;
}

/* The graphics stays "busy" while its HDC is out; it is released around each drawing call. */
static void *begin(void *hdc, int *reacquire)
{
    load();
    *reacquire = 0;
    if (!hdc || find_obj(hdc) || !GdipReleaseDC) return NULL;
    *reacquire = GdipReleaseDC(hdc, hdc) == 0;
    return hdc;
}

static void end(void *g, int reacquire)
{
    void *tmp;
    if (g && reacquire) GdipGetDC(g, &tmp);
}

static uint32_t argb(uint32_t colorref)
{
    return 0xFF000000u | ((colorref & 0xFF) << 16) | (colorref & 0xFF00) | ((colorref >> 16) & 0xFF);
}

static void *world_matrix(void *g)
{
    void *m = NULL;
    GdipCreateMatrix(&m);
    GdipGetWorldTransform(g, m);
    return m;
}

static void *gdip_brush(Obj *brush)
{
    void *b = NULL;
    if (!brush) return NULL;
    if (brush->style == 0) GdipCreateSolidFill(argb(brush->color), &b);
    else if (brush->image) GdipCreateTexture(brush->image, WrapTile, &b);
    return b;
}

static void *gdip_pen(Obj *pen)
{
    void *p = NULL;
    if (!pen || (pen->style & 0xF) == 5) return NULL;
    GdipCreatePen1(argb(pen->color), pen->width > 0 ? (float)pen->width : 1.0f, UnitPixel, &p);
    if ((pen->style & 0xF) >= 1 && (pen->style & 0xF) <= 4) GdipSetPenDashStyle(p, pen->style & 0xF);
    return p;
}

/* A figure drawn while a path is open joins the path, mapped to device coordinates. */
static void add_to_path(void *g, Dc *dc, void *figure)
{
    void *m = world_matrix(g);
    GdipTransformPath(figure, m);
    GdipDeleteMatrix(m);
    GdipAddPathPath(dc->path, figure, 0);
}

/* Fills and outlines a figure given in world coordinates with the selected brush and pen. */
static void draw_figure(void *g, Dc *dc, void *figure)
{
    void *b = gdip_brush(find_type(dc->brush, OBJ_BRUSH));
    void *p = gdip_pen(find_type(dc->pen, OBJ_PEN));
    if (b) { GdipFillPath(g, b, figure); GdipDeleteBrush(b); }
    if (p) { GdipDrawPath(g, p, figure); GdipDeletePen(p); }
}

int SelectClipRgn(void *hdc, void *hrgn);

/* --- gdi32: objects ----------------------------------------------------------------------- */
void *CreateBrushIndirect(const LOGBRUSH *logBrush)
{
    Obj *o = new_obj(OBJ_BRUSH);
    o->style = (int)logBrush->style;
    o->color = logBrush->color;
    return o->handle;
}

void *CreatePatternBrush(void *bitmap)
{
    Obj *o;
    load();
    o = new_obj(OBJ_BRUSH);
    o->style = 3;
    if (bitmap) { note_bitmap(bitmap); GdipCloneImage(bitmap, &o->image); }
    return o->handle;
}

void *CreatePen(int style, int width, uint32_t color)
{
    Obj *o = new_obj(OBJ_PEN);
    o->style = style;
    o->width = width;
    o->color = color;
    return o->handle;
}

void *ExtCreatePen(int style, uint32_t width, const LOGBRUSH *logBrush, uint32_t count, const uint32_t *pattern)
{
    return CreatePen(style, (int)width, logBrush ? logBrush->color : 0);
}

void *CreateFontIndirect(const void *logFont)
{
    return new_obj(OBJ_FONT)->handle;
}
void *CreateFontIndirectW(const void *logFont) { return CreateFontIndirect(logFont); }
void *CreateFontIndirectA(const void *logFont) { return CreateFontIndirect(logFont); }

void *CreateCompatibleDC(void *hdc)
{
    return new_obj(OBJ_DC)->handle;
}

BOOL DeleteDC(void *hdc)
{
    Obj *o = find_type(hdc, OBJ_DC);
    if (!o) return 0;
    free_obj(o);
    return 1;
}

void *SelectObject(void *hdc, void *object)
{
    Obj *memory = find_type(hdc, OBJ_DC);
    Obj *o;
    Dc *dc;
    void *previous;
    if (!hdc || !object) return NULL;
    if (memory) {
        /* Anything not ours that goes into a memory DC is a bitmap from GetHbitmap. */
        previous = memory->image;
        memory->image = object;
        note_bitmap(object);
        return previous;
    }
    o = find_obj(object);
    if (!o) return NULL;
    dc = dc_state(hdc);
    switch (o->type) {
    case OBJ_BRUSH: previous = dc->brush; dc->brush = object; return previous;
    case OBJ_PEN: previous = dc->pen; dc->pen = object; return previous;
    case OBJ_FONT: previous = dc->font; dc->font = object; return previous;
    case OBJ_REGION: return (void *)(intptr_t)SelectClipRgn(hdc, object);
    }
    return NULL;
}

BOOL DeleteObject(void *object)
{
    Obj *o;
    Dc *d;
    load();
    if (!object) return 0;
    o = find_obj(object);
    if (!o) {
        int i;
        for (i = 0; i < 256; i++)
            if (bitmaps[i] == object) { bitmaps[i] = NULL; GdipDisposeImage(object); return 1; }
        return 0;
    }
    for (d = dcs; d; d = d->next) {
        if (d->brush == object) d->brush = NULL;
        if (d->pen == object) d->pen = NULL;
        if (d->font == object) d->font = NULL;
    }
    free_obj(o);
    return 1;
}

/* --- gdi32: transforms and paths ---------------------------------------------------------- */
int SetGraphicsMode(void *hdc, int mode)
{
    Dc *dc = dc_state(hdc);
    int previous = dc->mode;
    dc->mode = mode;
    return previous;
}

BOOL GetWorldTransform(void *hdc, XFORM *xform)
{
    int re;
    void *g = begin(hdc, &re), *m;
    if (!g) return 0;
    m = world_matrix(g);
    GdipGetMatrixElements(m, (float *)xform);
    GdipDeleteMatrix(m);
    end(g, re);
    return 1;
}

BOOL SetWorldTransform(void *hdc, const XFORM *xform)
{
    int re;
    void *g = begin(hdc, &re), *m = NULL;
    if (!g) return 0;
    GdipCreateMatrix2(xform->m11, xform->m12, xform->m21, xform->m22, xform->dx, xform->dy, &m);
    GdipSetWorldTransform(g, m);
    GdipDeleteMatrix(m);
    end(g, re);
    return 1;
}

BOOL BeginPath(void *hdc)
{
    Dc *dc = dc_state(hdc);
    load();
    if (dc->path) GdipDeletePath(dc->path);
    dc->path = NULL;
    return GdipCreatePath(0, &dc->path) == 0;
}

BOOL EndPath(void *hdc)
{
    return dc_state(hdc)->path != NULL;
}

BOOL CloseFigure(void *hdc)
{
    Dc *dc = dc_state(hdc);
    return dc->path && GdipClosePathFigure(dc->path) == 0;
}

static BOOL figure(void *hdc, int ellipse, int left, int top, int right, int bottom)
{
    int re;
    void *g = begin(hdc, &re), *f = NULL;
    Dc *dc;
    if (!g) return 0;
    dc = dc_state(hdc);
    GdipCreatePath(0, &f);
    if (ellipse) GdipAddPathEllipseI(f, left, top, right - left, bottom - top);
    else GdipAddPathRectangleI(f, left, top, right - left, bottom - top);
    if (dc->path) add_to_path(g, dc, f);
    else draw_figure(g, dc, f);
    GdipDeletePath(f);
    end(g, re);
    return 1;
}

BOOL Rectangle(void *hdc, int left, int top, int right, int bottom)
{
    return figure(hdc, 0, left, top, right, bottom);
}

int Ellipse(void *hdc, int left, int top, int right, int bottom)
{
    return figure(hdc, 1, left, top, right, bottom);
}

BOOL Polyline(void *hdc, const POINT *points, int count)
{
    int re;
    void *g = begin(hdc, &re), *f = NULL, *p;
    Dc *dc;
    if (!g || count < 2) { end(g, re); return 0; }
    dc = dc_state(hdc);
    GdipCreatePath(0, &f);
    GdipAddPathLine2I(f, points, count);
    if (dc->path) add_to_path(g, dc, f);
    else if ((p = gdip_pen(find_type(dc->pen, OBJ_PEN)))) { GdipDrawPath(g, p, f); GdipDeletePen(p); }
    GdipDeletePath(f);
    end(g, re);
    return 1;
}

/* The path is in device coordinates, so it is filled under the identity transform. */
int FillPath(void *hdc)
{
    int re;
    void *g = begin(hdc, &re), *m, *b;
    Dc *dc;
    if (!g) return 0;
    dc = dc_state(hdc);
    if (dc->path) {
        m = world_matrix(g);
        GdipResetWorldTransform(g);
        if ((b = gdip_brush(find_type(dc->brush, OBJ_BRUSH)))) { GdipFillPath(g, b, dc->path); GdipDeleteBrush(b); }
        GdipSetWorldTransform(g, m);
        GdipDeleteMatrix(m);
        GdipDeletePath(dc->path);
        dc->path = NULL;
    }
    end(g, re);
    return 1;
}

/* --- gdi32: regions and clipping (device coordinates) ------------------------------------- */
static void *measure_graphics(void)
{
    static void *bitmap = NULL, *graphics = NULL;
    if (!graphics) {
        GdipCreateBitmapFromScan0(1, 1, 4, Format32bppArgb, NULL, &bitmap);
        GdipGetImageGraphicsContext(bitmap, &graphics);
    }
    return graphics;
}

static void *new_region(void *gpRegion)
{
    Obj *o = new_obj(OBJ_REGION);
    o->region = gpRegion;
    return o->handle;
}

void *CreateRectRgn(int left, int top, int right, int bottom)
{
    GPRECT r = { left, top, right - left, bottom - top };
    void *region = NULL;
    load();
    GdipCreateRegionRectI(&r, &region);
    return new_region(region);
}

void *PathToRegion(void *hdc)
{
    Dc *dc = dc_state(hdc);
    void *region = NULL;
    load();
    if (!dc->path) return NULL;
    GdipCreateRegionPath(dc->path, &region);
    GdipDeletePath(dc->path);
    dc->path = NULL;
    return new_region(region);
}

static int region_type(void *region)
{
    BOOL empty = 0;
    GdipIsEmptyRegion(region, measure_graphics(), &empty);
    return empty ? 1 : 2;
}

int GetRgnBox(void *hrgn, RECT *rect)
{
    Obj *o = find_type(hrgn, OBJ_REGION);
    float r[4] = { 0, 0, 0, 0 };
    load();
    if (!o) return 0;
    GdipGetRegionBounds(o->region, measure_graphics(), r);
    rect->left = (int)floorf(r[0]);
    rect->top = (int)floorf(r[1]);
    rect->right = (int)ceilf(r[0] + r[2]);
    rect->bottom = (int)ceilf(r[1] + r[3]);
    return region_type(o->region);
}

int CombineRgn(void *dest, void *src1, void *src2, int mode)
{
    static const int modes[] = { -1, CombineIntersect, CombineUnion, CombineXor, CombineExclude, CombineReplace };
    Obj *d = find_type(dest, OBJ_REGION), *a = find_type(src1, OBJ_REGION), *b = find_type(src2, OBJ_REGION);
    load();
    if (!d || !a || mode < 1 || mode > 5 || (mode != 5 && !b)) return 0;
    GdipCombineRegionRegion(d->region, a->region, CombineReplace);
    if (mode != 5) GdipCombineRegionRegion(d->region, b->region, modes[mode]);
    return region_type(d->region);
}

/* Returns 1 and copies the clip when there is one, 0 when drawing is not clipped. */
int GetClipRgn(void *hdc, void *hrgn)
{
    int re, result = 0;
    void *g = begin(hdc, &re), *clip = NULL, *m;
    Obj *o = find_type(hrgn, OBJ_REGION);
    BOOL infinite = 1;
    if (!g) return -1;
    if (!o) { end(g, re); return -1; }
    GdipCreateRegion(&clip);
    GdipGetClip(g, clip);
    GdipIsInfiniteRegion(clip, g, &infinite);
    if (!infinite) {
        m = world_matrix(g);
        GdipTransformRegion(clip, m);
        GdipDeleteMatrix(m);
        GdipCombineRegionRegion(o->region, clip, CombineReplace);
        result = 1;
    }
    GdipDeleteRegion(clip);
    end(g, re);
    return result;
}

int SelectClipRgn(void *hdc, void *hrgn)
{
    int re, result = 0;
    void *g = begin(hdc, &re), *clip = NULL, *m;
    Obj *o = find_type(hrgn, OBJ_REGION);
    if (!g) return 0;
    if (!hrgn) {
        GdipResetClip(g);
        result = 2;
    } else if (o) {
        GdipCloneRegion(o->region, &clip);
        m = world_matrix(g);
        GdipInvertMatrix(m);
        GdipTransformRegion(clip, m);
        GdipDeleteMatrix(m);
        GdipSetClipRegion(g, clip, CombineReplace);
        GdipDeleteRegion(clip);
        result = region_type(o->region);
    }
    end(g, re);
    return result;
}

/* --- gdi32: gradients --------------------------------------------------------------------- */
static void put(uint32_t *pixels, int stride, int x, int y, double r, double gr, double b)
{
    pixels[y * stride + x] = 0xFF000000u | ((uint32_t)(r / 256) << 16) | ((uint32_t)(gr / 256) << 8) | (uint32_t)(b / 256);
}

/*
 * Rasterizes the rectangles or triangles into a bitmap over the clipped area and draws it
 * through the current transform and clip, as GDI fills them in world coordinates.
 */
BOOL GdiGradientFill(void *hdc, const TRIVERTEX *v, uint32_t vertexCount, const uint32_t *mesh, uint32_t meshCount, uint32_t mode)
{
    int re, x, y, left, top, width, height;
    uint32_t i, k, *pixels;
    void *g = begin(hdc, &re), *bitmap = NULL;
    GPRECT visible;
    int minX = 1 << 30, minY = 1 << 30, maxX = -(1 << 30), maxY = -(1 << 30);
    mode &= 0xFF;
    if (!g) return 0;
    for (i = 0; i < vertexCount; i++) {
        if (v[i].x < minX) minX = v[i].x;
        if (v[i].y < minY) minY = v[i].y;
        if (v[i].x > maxX) maxX = v[i].x;
        if (v[i].y > maxY) maxY = v[i].y;
    }
    /* The clip bounds, in world coordinates, one pixel wider for rounding. */
    GdipGetClipBoundsI(g, &visible);
    visible.x -= 1;
    visible.y -= 1;
    visible.w += 2;
    visible.h += 2;
    left = minX > visible.x ? minX : visible.x;
    top = minY > visible.y ? minY : visible.y;
    width = (maxX < visible.x + visible.w ? maxX : visible.x + visible.w) - left;
    height = (maxY < visible.y + visible.h ? maxY : visible.y + visible.h) - top;
    if (width <= 0 || height <= 0 || width > 8192 || height > 8192) { end(g, re); return width <= 0 || height <= 0; }
    pixels = calloc((size_t)width * height, 4);
    for (k = 0; k < meshCount; k++) {
        if (mode == 2) {
            const TRIVERTEX *a = &v[mesh[k * 3]], *b = &v[mesh[k * 3 + 1]], *c = &v[mesh[k * 3 + 2]];
            double area = (double)(b->x - a->x) * (c->y - a->y) - (double)(c->x - a->x) * (b->y - a->y);
            if (area == 0) continue;
            for (y = 0; y < height; y++) {
                for (x = 0; x < width; x++) {
                    double px = left + x + 0.5, py = top + y + 0.5;
                    double wa = ((b->x - px) * (c->y - py) - (c->x - px) * (b->y - py)) / area;
                    double wb = ((c->x - px) * (a->y - py) - (a->x - px) * (c->y - py)) / area;
                    double wc = 1 - wa - wb;
                    if (wa < 0 || wb < 0 || wc < 0) continue;
                    put(pixels, width, x, y, wa * a->red + wb * b->red + wc * c->red,
                        wa * a->green + wb * b->green + wc * c->green, wa * a->blue + wb * b->blue + wc * c->blue);
                }
            }
        } else {
            const TRIVERTEX *a = &v[mesh[k * 2]], *b = &v[mesh[k * 2 + 1]];
            int x0 = a->x < b->x ? a->x : b->x, x1 = a->x < b->x ? b->x : a->x;
            int y0 = a->y < b->y ? a->y : b->y, y1 = a->y < b->y ? b->y : a->y;
            for (y = 0; y < height; y++) {
                for (x = 0; x < width; x++) {
                    int px = left + x, py = top + y;
                    double t;
                    if (px < x0 || px >= x1 || py < y0 || py >= y1) continue;
                    t = mode == 1 ? (double)(py - a->y) / (b->y - a->y) : (double)(px - a->x) / (b->x - a->x);
                    if (t < 0) t = 0;
                    if (t > 1) t = 1;
                    put(pixels, width, x, y, a->red + t * (b->red - a->red), a->green + t * (b->green - a->green),
                        a->blue + t * (b->blue - a->blue));
                }
            }
        }
    }
    GdipCreateBitmapFromScan0(width, height, width * 4, Format32bppArgb, pixels, &bitmap);
    GdipDrawImageRectI(g, bitmap, left, top, width, height);
    GdipDisposeImage(bitmap);
    free(pixels);
    end(g, re);
    return 1;
}

/* --- gdi32: bitmaps ----------------------------------------------------------------------- */
static BOOL blit(void *hdc, int x, int y, int w, int h, void *source, int sx, int sy, int sw, int sh)
{
    int re;
    Obj *memory = find_type(source, OBJ_DC);
    void *g;
    if (!memory || !memory->image) return 0;
    g = begin(hdc, &re);
    if (!g) return 0;
    GdipDrawImageRectRectI(g, memory->image, x, y, w, h, sx, sy, sw, sh, UnitPixel, NULL, NULL, NULL);
    end(g, re);
    return 1;
}

BOOL BitBlt(void *hdc, int x, int y, int w, int h, void *source, int sx, int sy, uint32_t rop)
{
    return blit(hdc, x, y, w, h, source, sx, sy, w, h);
}

BOOL StretchBlt(void *hdc, int x, int y, int w, int h, void *source, int sx, int sy, int sw, int sh, uint32_t rop)
{
    return blit(hdc, x, y, w, h, source, sx, sy, sw, sh);
}

BOOL GdiAlphaBlend(void *hdc, int x, int y, int w, int h, void *source, int sx, int sy, int sw, int sh, uint32_t blend)
{
    return blit(hdc, x, y, w, h, source, sx, sy, sw, sh);
}

/* --- user32 ------------------------------------------------------------------------------- */
int FillRect(void *hdc, const RECT *rect, void *hbrush)
{
    int re;
    void *g = begin(hdc, &re), *b;
    if (!g) return 0;
    if ((b = gdip_brush(find_type(hbrush, OBJ_BRUSH)))) {
        GdipFillRectangleI(g, b, rect->left, rect->top, rect->right - rect->left, rect->bottom - rect->top);
        GdipDeleteBrush(b);
    }
    end(g, re);
    return 1;
}

BOOL InvertRect(void *hdc, const RECT *rect)
{
    int re;
    void *g = begin(hdc, &re), *b = NULL;
    if (!g) return 0;
    GdipCreateSolidFill(0x80000000u, &b);
    GdipFillRectangleI(g, b, rect->left, rect->top, rect->right - rect->left, rect->bottom - rect->top);
    GdipDeleteBrush(b);
    end(g, re);
    return 1;
}

/* --- comdlg32 ----------------------------------------------------------------------------- */
/* No dialog can be shown here: the answer is that of a dialog the user cancelled. */
BOOL ChooseFont(void *chooseFont) { return 0; }
BOOL ChooseFontW(void *chooseFont) { return 0; }
BOOL ChooseFontA(void *chooseFont) { return 0; }
