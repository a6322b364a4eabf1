/*
 * Stand-in for the one function of Windows' shlwapi.dll that the program calls,
 * PathRelativePathTo, which Mono on Linux lacks. Built as libshlwapi.so beside the program,
 * where Mono finds it for [DllImport("shlwapi.dll")].
 *
 * It writes into path the relative path that leads from "from" (a folder when attrFrom holds
 * FILE_ATTRIBUTE_DIRECTORY, otherwise a file whose folder is taken) to "to", such as
 * "./data/a.txt" or "../data/a.txt", and returns nonzero; it returns zero, leaving path empty,
 * when either path is missing or not absolute, or when the result does not fit.
 */
#include <string.h>

#define FILE_ATTRIBUTE_DIRECTORY 0x10
#define MAX_PARTS 256
#define RESULT_CAPACITY 1024

static int is_separator(char c)
{
    return c == '/' || c == '\\';
}

/* Splits an absolute path into its folder and file names, resolving "." and "..". */
static int split(const char *path, const char *parts[], int lengths[])
{
    int count = 0;
    const char *p = path;
    while (*p)
    {
        while (is_separator(*p))
            p++;
        const char *start = p;
        while (*p && !is_separator(*p))
            p++;
        int length = (int)(p - start);
        if (length == 0 || (length == 1 && start[0] == '.'))
            continue;
        if (length == 2 && start[0] == '.' && start[1] == '.')
        {
            if (count > 0)
                count--;
            continue;
        }
        if (count == MAX_PARTS)
            return -1;
        parts[count] = start;
        lengths[count] = length;
        count++;
    }
    return count;
}

static int append(char *result, int *used, const char *text, int length)
{
    if (*used + length >= RESULT_CAPACITY)
        return 0;
    memcpy(result + *used, text, (size_t)length);
    *used += length;
    result[*used] = '\0';
    return 1;
}

int PathRelativePathTo(char *path, const char *from, unsigned int attrFrom, const char *to, unsigned int attrTo)
{
    const char *fromParts[MAX_PARTS], *toParts[MAX_PARTS];
    int fromLengths[MAX_PARTS], toLengths[MAX_PARTS];
    (void)attrTo;

    if (path == NULL)
        return 0;
    path[0] = '\0';
    if (from == NULL || to == NULL || !is_separator(from[0]) || !is_separator(to[0]))
        return 0;

    int fromCount = split(from, fromParts, fromLengths);
    int toCount = split(to, toParts, toLengths);
    if (fromCount < 0 || toCount < 0)
        return 0;
    if (!(attrFrom & FILE_ATTRIBUTE_DIRECTORY) && fromCount > 0)
        fromCount--;

    int common = 0;
    while (common < fromCount && common < toCount && fromLengths[common] == toLengths[common]
           && strncmp(fromParts[common], toParts[common], (size_t)fromLengths[common]) == 0)
        common++;

    int used = 0;
    if (common == fromCount && !append(path, &used, "./", 2))
        return 0;
    for (int i = common; i < fromCount; i++)
        if (!append(path, &used, "../", 3))
            return 0;
    for (int i = common; i < toCount; i++)
    {
        if (i > common && !append(path, &used, "/", 1))
            return 0;
        if (!append(path, &used, toParts[i], toLengths[i]))
            return 0;
    }
    return 1;
}
