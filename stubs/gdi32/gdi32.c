/*
 * Stand-in for Windows' gdi32.dll under Mono: the five calls tools/FontUtils.cs makes
 * (SelectObject, DeleteObject, GetGlyphIndices, AddFontResource, RemoveFontResource).
 * Under Mono, Graphics.GetHdc() hands out a libgdiplus graphics handle and Font.ToHfont()
 * the libgdiplus GpFont itself, so a DC here is that handle and the font selected into it
 * is a GpFont. Glyph indices come from the font file fontconfig matches for the font's
 * family and style (FreeType charmap), as Windows answers from the selected font.
 * Fonts added with AddFontResource become fontconfig application fonts, usable at once as on Windows:
 * libgdiplus draws text through the pango font map of its installed collection, which keeps the font
 * list it read first, so that map is told the fonts changed.
 */
#include <fontconfig/fontconfig.h>
#include <fontconfig/fcfreetype.h>
#include <ft2build.h>
#include FT_FREETYPE_H
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define GGI_MARK_NONEXISTING_GLYPHS 0x0001
#define GDI_ERROR 0xFFFFFFFF
#define MAX_DC 32

/* libgdiplus */
extern int GdipGetFamily(void *font, void **family);
extern int GdipGetFamilyName(void *family, uint16_t name[32], int language);
extern int GdipGetFontStyle(void *font, int *style);
extern int GdipDeleteFontFamily(void *family);
extern int GdipNewInstalledFontCollection(void **collection);
/* pango (loaded by libgdiplus) */
extern unsigned long pango_fc_font_map_get_type(void);
extern int g_type_check_instance_is_a(void *instance, unsigned long type);
extern void pango_fc_font_map_config_changed(void *fontmap);

static struct { void *hdc; void *font; } dcs[MAX_DC];
static int iNextDc;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static FT_Library ftlib;
static FT_Face face;
static FcChar8 *faceFile;
static int faceIndex;

void *SelectObject(void *hdc, void *obj)
{
	void *prev = NULL;
	int i;
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_DC && dcs[i].hdc != hdc; i++)
		;
	if (i == MAX_DC) {
		i = iNextDc;
		iNextDc = (iNextDc + 1) % MAX_DC;
		dcs[i].hdc = hdc;
		dcs[i].font = NULL;
	}
	prev = dcs[i].font;
	dcs[i].font = obj;
	pthread_mutex_unlock(&lock);
	return prev ? prev : obj;
}

/* The GpFont that Font.ToHfont() hands out belongs to its Font, which frees it; deleting it
 * unselects it from the DCs that hold it. */
int DeleteObject(void *obj)
{
	int i;
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_DC; i++)
		if (dcs[i].font == obj)
			dcs[i].font = NULL;
	pthread_mutex_unlock(&lock);
	return obj != NULL;
}

/* Opens the file fontconfig matches for the GpFont's family and style; keeps the last one. */
static FT_Face face_for_font(void *font)
{
	void *family = NULL;
	uint16_t wname[32];
	char name[128];
	int style = 0, i, n = 0, index = 0;
	FcPattern *pat, *match;
	FcResult res;
	FcChar8 *file = NULL;

	if (GdipGetFamily(font, &family) != 0 || GdipGetFamilyName(family, wname, 0) != 0)
		return NULL;
	GdipDeleteFontFamily(family);
	GdipGetFontStyle(font, &style);
	for (i = 0; i < 32 && wname[i] && n < 124; i++) {	/* UTF-16 -> UTF-8, BMP only */
		if (wname[i] < 0x80) {
			name[n++] = wname[i];
		} else if (wname[i] < 0x800) {
			name[n++] = 0xC0 | (wname[i] >> 6);
			name[n++] = 0x80 | (wname[i] & 0x3F);
		} else {
			name[n++] = 0xE0 | (wname[i] >> 12);
			name[n++] = 0x80 | ((wname[i] >> 6) & 0x3F);
			name[n++] = 0x80 | (wname[i] & 0x3F);
		}
	}
	name[n] = 0;
	pat = FcPatternBuild(NULL, FC_FAMILY, FcTypeString, name,
		FC_WEIGHT, FcTypeInteger, (style & 1) ? FC_WEIGHT_BOLD : FC_WEIGHT_REGULAR,
		FC_SLANT, FcTypeInteger, (style & 2) ? FC_SLANT_ITALIC : FC_SLANT_ROMAN, (char *)0);
	FcConfigSubstitute(NULL, pat, FcMatchPattern);
	FcDefaultSubstitute(pat);
	match = FcFontMatch(NULL, pat, &res);
	FcPatternDestroy(pat);
	if (!match)
		return NULL;
	FcPatternGetString(match, FC_FILE, 0, &file);
	FcPatternGetInteger(match, FC_INDEX, 0, &index);
	if (file && !(face && faceIndex == index && strcmp((char *)faceFile, (char *)file) == 0)) {
		if (face) {
			FT_Done_Face(face);
			face = NULL;
			free(faceFile);
		}
		if ((ftlib || FT_Init_FreeType(&ftlib) == 0) && FT_New_Face(ftlib, (char *)file, index, &face) == 0) {
			faceFile = (FcChar8 *)strdup((char *)file);
			faceIndex = index;
		} else {
			face = NULL;
		}
	}
	FcPatternDestroy(match);
	return face;
}

uint32_t GetGlyphIndices(void *hdc, const uint16_t *lpstr, int c, uint16_t *pgi, uint32_t fl)
{
	void *font = NULL;
	FT_Face f;
	int i;
	if (!lpstr || !pgi || c < 0)
		return GDI_ERROR;
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_DC; i++)
		if (dcs[i].hdc == hdc)
			font = dcs[i].font;
	f = font ? face_for_font(font) : NULL;
	if (!f) {
		pthread_mutex_unlock(&lock);
		return GDI_ERROR;
	}
	for (i = 0; i < c; i++) {
		FT_UInt g = FcFreeTypeCharIndex(f, lpstr[i]);
		/* A missing glyph is the font's default glyph (0) unless asked to mark it. */
		pgi[i] = (g == 0 && (fl & GGI_MARK_NONEXISTING_GLYPHS)) ? 0xFFFF : (uint16_t)g;
	}
	pthread_mutex_unlock(&lock);
	return (uint32_t)c;
}

/* The installed collection is libgdiplus' { FcFontSet *fontset; FcConfig *config; PangoFontMap *map; }. */
static void fonts_changed(void)
{
	void **coll = NULL;
	if (face) {	/* a replaced file of the same name is read anew */
		FT_Done_Face(face);
		face = NULL;
		free(faceFile);
	}
	if (GdipNewInstalledFontCollection((void **)&coll) == 0 && coll && coll[2]
			&& g_type_check_instance_is_a(coll[2], pango_fc_font_map_get_type()))
		pango_fc_font_map_config_changed(coll[2]);
}

int AddFontResource(const char *file)
{
	FT_Face f;
	int n;
	pthread_mutex_lock(&lock);
	if ((!ftlib && FT_Init_FreeType(&ftlib) != 0) || FT_New_Face(ftlib, file, -1, &f) != 0) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	n = (int)f->num_faces;
	FT_Done_Face(f);
	if (!FcConfigAppFontAddFile(NULL, (const FcChar8 *)file))
		n = 0;
	else
		fonts_changed();
	pthread_mutex_unlock(&lock);
	return n;
}

/* Drops the application fonts of that file (a bare name matches any folder) and keeps the rest. */
int RemoveFontResource(const char *file)
{
	FcFontSet *set;
	FcChar8 **keep;
	int i, nKeep = 0, bFound = 0;
	pthread_mutex_lock(&lock);
	set = FcConfigGetFonts(NULL, FcSetApplication);
	keep = calloc(set ? set->nfont + 1 : 1, sizeof(FcChar8 *));
	for (i = 0; set && i < set->nfont; i++) {
		FcChar8 *f = NULL;
		const char *base;
		if (FcPatternGetString(set->fonts[i], FC_FILE, 0, &f) != FcResultMatch)
			continue;
		base = strrchr((char *)f, '/');
		if (strcmp((char *)f, file) == 0 || (!strchr(file, '/') && base && strcmp(base + 1, file) == 0))
			bFound = 1;
		else if (nKeep == 0 || strcmp((char *)keep[nKeep - 1], (char *)f) != 0)
			keep[nKeep++] = (FcChar8 *)strdup((char *)f);
	}
	if (bFound) {
		FcConfigAppFontClear(NULL);
		for (i = 0; i < nKeep; i++)
			FcConfigAppFontAddFile(NULL, keep[i]);
		fonts_changed();
	}
	for (i = 0; i < nKeep; i++)
		free(keep[i]);
	free(keep);
	pthread_mutex_unlock(&lock);
	return bFound;
}
