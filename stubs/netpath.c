/*
 * Linux stand-in for two Windows functions, for the tests: PathIsUNCW (shlwapi.dll) and
 * WNetGetUniversalNameW (mpr.dll), as NativeMethods declares them. Built with gcc as
 * libshlwapi.so and libmpr.so. Strings are 16-bit, as on Windows.
 *
 * The mapped drives come from the environment variable NET_USE, the stand-in for `net use`:
 *   NET_USE='Z:=\\srv\share;Y:=\\nas\docs'
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define NO_ERROR 0
#define ERROR_MORE_DATA 234
#define ERROR_BAD_DEVICE 1200
#define ERROR_NOT_CONNECTED 2250

typedef uint16_t wchar16;

/* UNIVERSAL_NAME_INFO: a pointer to the string, which follows it in the same buffer */
typedef struct
{
    wchar16 *lpUniversalName;
} UNIVERSAL_NAME_INFO;

static size_t length16(const wchar16 *text)
{
    size_t length = 0;

    while (text[length] != 0)
    {
        length++;
    }
    return length;
}

/* Decodes count bytes of UTF-8 into 16-bit units; with out NULL it only counts them. */
static size_t utf8_to_16(const unsigned char *text, size_t count, wchar16 *out)
{
    size_t units = 0;
    size_t i = 0;

    while (i < count)
    {
        uint32_t code = text[i];
        int extra = code >= 0xF0 ? 3 : code >= 0xE0 ? 2 : code >= 0xC0 ? 1 : 0;

        code &= extra == 0 ? 0x7F : 0x3F >> extra;
        for (i++; extra > 0 && i < count; extra--, i++)
        {
            code = (code << 6) | (text[i] & 0x3F);
        }
        if (code >= 0x10000)
        {
            if (out != NULL)
            {
                out[units] = (wchar16)(0xD800 + ((code - 0x10000) >> 10));
                out[units + 1] = (wchar16)(0xDC00 + ((code - 0x10000) & 0x3FF));
            }
            units += 2;
        }
        else
        {
            if (out != NULL)
            {
                out[units] = (wchar16)code;
            }
            units++;
        }
    }
    return units;
}

int PathIsUNCW(const wchar16 *path)
{
    return path != NULL && path[0] == '\\' && path[1] == '\\';
}

uint32_t WNetGetUniversalNameW(const wchar16 *localPath, uint32_t infoLevel, void *buffer, uint32_t *bufferSize)
{
    const char *netUse = getenv("NET_USE");
    const char *share = NULL;
    size_t shareLength = 0;
    wchar16 drive = localPath == NULL ? 0 : localPath[0] | 0x20;

    (void)infoLevel;

    /* a drive letter and a colon */
    if (drive < 'a' || drive > 'z' || localPath[1] != ':')
    {
        return ERROR_BAD_DEVICE;
    }

    /* NET_USE: entries "X:=share" separated by ';' */
    for (const char *entry = netUse; entry != NULL && *entry != '\0'; entry = strchr(entry, ';'))
    {
        if (*entry == ';')
        {
            entry++;
        }
        if ((entry[0] | 0x20) == drive && entry[1] == ':' && entry[2] == '=')
        {
            share = entry + 3;
            shareLength = strcspn(share, ";");
            break;
        }
    }
    if (share == NULL)
    {
        return ERROR_NOT_CONNECTED;
    }

    /* the share followed by the rest of the path */
    size_t shareUnits = utf8_to_16((const unsigned char *)share, shareLength, NULL);
    size_t restUnits = length16(localPath + 2);
    uint32_t needed = (uint32_t)(sizeof(UNIVERSAL_NAME_INFO) + (shareUnits + restUnits + 1) * sizeof(wchar16));

    if (*bufferSize < needed)
    {
        *bufferSize = needed;
        return ERROR_MORE_DATA;
    }

    UNIVERSAL_NAME_INFO *info = buffer;
    wchar16 *name = (wchar16 *)(info + 1);

    utf8_to_16((const unsigned char *)share, shareLength, name);
    memcpy(name + shareUnits, localPath + 2, (restUnits + 1) * sizeof(wchar16));
    info->lpUniversalName = name;
    return NO_ERROR;
}
