/*
 * Stand-in for the Win32 time calls of kernel32 that MarketManager.Core's TimeZoneFfm makes and
 * that Mono lacks: FileTimeToSystemTime, SystemTimeToFileTime, SystemTimeToTzSpecificLocalTime and
 * TzSpecificLocalTimeToSystemTime. Mono maps the DllImports here through
 * MarketManager.Core.dll.config. FILETIME counts 100 ns from 1601-01-01 in the Gregorian
 * calendar; a time zone's daylight rules are given as in TIME_ZONE_INFORMATION (a month, the n-th
 * (5: last) weekday of it and the time of the switch, in the local time before the switch).
 */
#include <stdint.h>

typedef int BOOL;
typedef struct { uint16_t year, month, dayOfWeek, day, hour, minute, second, milliseconds; } SYSTEMTIME;
typedef struct { uint32_t low, high; } FILETIME;
typedef struct {
    int32_t bias; uint16_t standardName[32]; SYSTEMTIME standardDate; int32_t standardBias;
    uint16_t daylightName[32]; SYSTEMTIME daylightDate; int32_t daylightBias;
} TIME_ZONE_INFORMATION;

#define TICKS_PER_MINUTE 600000000LL
#define TICKS_PER_DAY (1440 * TICKS_PER_MINUTE)

/* Days from 1601-01-01 to the given date (proleptic Gregorian). */
static int64_t days_from_civil(int64_t y, int64_t m, int64_t d)
{
    y -= m <= 2;
    int64_t era = (y >= 0 ? y : y - 399) / 400;
    int64_t yoe = y - era * 400;
    int64_t doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
    int64_t doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
    return era * 146097 + doe - 719468 - (-134774); /* 1970-01-01 is day 134774 after 1601-01-01 */
}

static void civil_from_days(int64_t days, int *y, int *m, int *d)
{
    int64_t z = days - 134774 + 719468;
    int64_t era = (z >= 0 ? z : z - 146096) / 146097;
    int64_t doe = z - era * 146097;
    int64_t yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
    int64_t doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
    int64_t mp = (5 * doy + 2) / 153;
    *d = (int)(doy - (153 * mp + 2) / 5 + 1);
    *m = (int)(mp < 10 ? mp + 3 : mp - 9);
    *y = (int)(yoe + era * 400 + (*m <= 2));
}

static int64_t to_ticks(const SYSTEMTIME *t)
{
    return days_from_civil(t->year, t->month, t->day) * TICKS_PER_DAY
        + ((t->hour * 60LL + t->minute) * 60 + t->second) * 10000000LL + t->milliseconds * 10000LL;
}

static void from_ticks(int64_t ticks, SYSTEMTIME *t)
{
    int y, m, d;
    int64_t days = ticks / TICKS_PER_DAY, rest = ticks % TICKS_PER_DAY;
    civil_from_days(days, &y, &m, &d);
    t->year = (uint16_t)y; t->month = (uint16_t)m; t->day = (uint16_t)d;
    t->dayOfWeek = (uint16_t)((days + 1) % 7); /* 1601-01-01 was a Monday */
    t->hour = (uint16_t)(rest / (60 * TICKS_PER_MINUTE));
    t->minute = (uint16_t)(rest / TICKS_PER_MINUTE % 60);
    t->second = (uint16_t)(rest / 10000000LL % 60);
    t->milliseconds = (uint16_t)(rest / 10000LL % 1000);
}

/* The local time of a rule's switch in the given year. */
static int64_t switch_ticks(const SYSTEMTIME *rule, int year)
{
    SYSTEMTIME t = *rule;
    t.year = (uint16_t)year;
    if (rule->year == 0) {
        static const int length[] = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        int leap = (year % 4 == 0 && year % 100 != 0) || year % 400 == 0;
        int days = length[rule->month - 1] + (rule->month == 2 && leap);
        int firstDayOfWeek = (int)((days_from_civil(year, rule->month, 1) + 1) % 7);
        int day = 1 + (rule->dayOfWeek - firstDayOfWeek + 7) % 7 + (rule->day - 1) * 7;
        while (day > days) day -= 7;
        t.day = (uint16_t)day;
    }
    return to_ticks(&t);
}

static int is_daylight(const TIME_ZONE_INFORMATION *tz, int64_t utc)
{
    if (tz->standardDate.month == 0 || tz->daylightDate.month == 0) return 0;
    SYSTEMTIME t;
    from_ticks(utc, &t);
    int64_t start = switch_ticks(&tz->daylightDate, t.year) + (tz->bias + tz->standardBias) * TICKS_PER_MINUTE;
    int64_t end = switch_ticks(&tz->standardDate, t.year) + (tz->bias + tz->daylightBias) * TICKS_PER_MINUTE;
    return start < end ? (start <= utc && utc < end) : !(end <= utc && utc < start);
}

BOOL FileTimeToSystemTime(const FILETIME *fileTime, SYSTEMTIME *systemTime)
{
    int64_t ticks = (int64_t)(((uint64_t)fileTime->high << 32) | fileTime->low);
    if (ticks < 0) return 0;
    from_ticks(ticks, systemTime);
    return 1;
}

BOOL SystemTimeToFileTime(const SYSTEMTIME *systemTime, FILETIME *fileTime)
{
    if (systemTime->month < 1 || systemTime->month > 12 || systemTime->day < 1) return 0;
    uint64_t ticks = (uint64_t)to_ticks(systemTime);
    fileTime->low = (uint32_t)ticks;
    fileTime->high = (uint32_t)(ticks >> 32);
    return 1;
}

BOOL SystemTimeToTzSpecificLocalTime(const TIME_ZONE_INFORMATION *tz, const SYSTEMTIME *universal, SYSTEMTIME *local)
{
    int64_t utc = to_ticks(universal);
    int32_t bias = tz->bias + (is_daylight(tz, utc) ? tz->daylightBias : tz->standardBias);
    from_ticks(utc - bias * TICKS_PER_MINUTE, local);
    return 1;
}

BOOL TzSpecificLocalTimeToSystemTime(const TIME_ZONE_INFORMATION *tz, const SYSTEMTIME *local, SYSTEMTIME *universal)
{
    int64_t ticks = to_ticks(local);
    int64_t daylight = ticks + (tz->bias + tz->daylightBias) * TICKS_PER_MINUTE;
    int64_t standard = ticks + (tz->bias + tz->standardBias) * TICKS_PER_MINUTE;
    from_ticks(is_daylight(tz, daylight) ? daylight : standard, universal);
    return 1;
}

/*
 * GetUserDefaultLCID, called by Galsato.DataAnalyticsXL.UI.Xls's ExcelLocaleHelper: the locale id
 * of the user's locale as the environment names it (LC_ALL, LC_CTYPE, LANG: "de_DE.UTF-8"), for the
 * locales of the terminal's users; any other locale is answered as en-US.
 */
#include <stdlib.h>
#include <string.h>

unsigned int GetUserDefaultLCID(void)
{
    static const struct { const char *name; unsigned int lcid; } locales[] = {
        { "de_DE", 0x0407 }, { "de_AT", 0x0C07 }, { "de_CH", 0x0807 }, { "en_GB", 0x0809 },
        { "en_US", 0x0409 }, { "fr_FR", 0x040C }, { "it_IT", 0x0410 }, { "es_ES", 0x0C0A },
    };
    const char *vars[] = { "LC_ALL", "LC_CTYPE", "LANG" };
    for (size_t v = 0; v < sizeof vars / sizeof vars[0]; v++) {
        const char *value = getenv(vars[v]);
        if (value == NULL || *value == '\0') continue;
        for (size_t i = 0; i < sizeof locales / sizeof locales[0]; i++)
            if (strncmp(value, locales[i].name, 5) == 0) return locales[i].lcid;
        break;
    }
    return 0x0409;
}
