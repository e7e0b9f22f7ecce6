/* Stand-in for the two kernel32 functions that IniFile calls, which Mono on Linux does not have:
 * GetPrivateProfileString and WritePrivateProfileString on a plain INI file of [section] headers
 * and key=value lines. Sections and keys match without regard to case, as on Windows. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
    const char *start;
    size_t len;
} span;

/* The whole file as a string, or NULL where it can't be read. */
static char *read_file(const char *path)
{
    FILE *file = fopen(path, "rb");
    if (!file)
        return NULL;
    fseek(file, 0, SEEK_END);
    long size = ftell(file);
    rewind(file);
    char *text = malloc(size + 1);
    text[fread(text, 1, size, file)] = 0;
    fclose(file);
    return text;
}

static span trim(const char *start, size_t len)
{
    while (len && isspace((unsigned char)*start))
    {
        start++;
        len--;
    }
    while (len && isspace((unsigned char)start[len - 1]))
        len--;
    return (span){start, len};
}

static int same(span text, const char *name)
{
    return text.len == strlen(name) && strncasecmp(text.start, name, text.len) == 0;
}

/* The line that starts at pos, trimmed; *raw gets its length with the line break. */
static span line_at(const char *pos, size_t *raw)
{
    const char *end = strchr(pos, '\n');
    *raw = end ? (size_t)(end - pos + 1) : strlen(pos);
    return trim(pos, end ? (size_t)(end - pos) : *raw);
}

/* Whether the line is a [section] header; its name goes to *name. */
static int header(span line, span *name)
{
    if (line.len < 2 || line.start[0] != '[' || line.start[line.len - 1] != ']')
        return 0;
    *name = trim(line.start + 1, line.len - 2);
    return 1;
}

/* Whether the line is key=value for this key; the value goes to *value. */
static int entry(span line, const char *key, span *value)
{
    const char *equals = memchr(line.start, '=', line.len);
    if (!equals || !same(trim(line.start, equals - line.start), key))
        return 0;
    *value = trim(equals + 1, line.start + line.len - equals - 1);
    return 1;
}

/* Copies the value of key in [section], or def where there is none, into buffer (at most size - 1
 * characters and a terminating zero); returns the count copied. */
int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *path)
{
    char *text = read_file(path);
    span found = {def, strlen(def)}, name, value;
    int inside = 0;
    size_t raw;
    for (const char *pos = text; pos && *pos; pos += raw)
    {
        span line = line_at(pos, &raw);
        if (header(line, &name))
            inside = same(name, section);
        else if (inside && entry(line, key, &value))
        {
            found = value;
            break;
        }
    }
    if (found.len > (size_t)size - 1)
        found.len = size - 1;
    memcpy(buffer, found.start, found.len);
    buffer[found.len] = 0;
    free(text);
    return (int)found.len;
}

/* Sets key=value in [section], adding the file, the section or the key where missing and keeping
 * every other line; returns nonzero on success. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *val,
                                  const char *path)
{
    char *text = read_file(path);
    FILE *file = fopen(path, "wb");
    if (!file)
    {
        free(text);
        return 0;
    }
    int inside = 0, done = 0;
    size_t raw;
    for (const char *pos = text; pos && *pos; pos += raw)
    {
        span line = line_at(pos, &raw), name, value;
        int replaced = 0;
        if (header(line, &name))
        {
            if (inside && !done)
                done = fprintf(file, "%s=%s\n", key, val);
            inside = same(name, section);
        }
        else if (inside && !done && entry(line, key, &value))
            done = replaced = fprintf(file, "%s=%s\n", key, val);
        if (!replaced)
        {
            fwrite(pos, 1, raw, file);
            if (pos[raw - 1] != '\n')
                fputc('\n', file);
        }
    }
    if (!done && !inside)
        fprintf(file, "[%s]\n", section);
    if (!done)
        fprintf(file, "%s=%s\n", key, val);
    free(text);
    return fclose(file) == 0;
}
