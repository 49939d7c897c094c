/* Stand-in for the Windows DLLs that File Explorer imports (kernel32's SetFileAttributes,
   Shell32's SHEmptyRecycleBin and the plugin's own Compression.dll), which Mono has none of.
   FileExplorer.dll.config maps them to this library. */
#include <limits.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define FILE_ATTRIBUTE_READONLY 0x01

/* The plugin builds Windows paths; the native side gets no MONO_IOMAP, so turn them round here. */
static const char *UnixPath(const char *path, char *buffer)
{
    char *c;
    strncpy(buffer, path, PATH_MAX - 1);
    buffer[PATH_MAX - 1] = '\0';
    for (c = buffer; *c; c++)
        if (*c == '\\')
            *c = '/';
    return buffer;
}

/* Only the read-only bit has a form on this system: the file's write permission. The hidden and
   system bits have none and are left as they are. Returns non-zero on success. */
int SetFileAttributes(const char *filename, unsigned int attributes)
{
    char buffer[PATH_MAX];
    struct stat st;
    const char *path = UnixPath(filename, buffer);

    if (stat(path, &st) != 0)
        return 0;
    if (attributes & FILE_ATTRIBUTE_READONLY)
        st.st_mode &= ~(S_IWUSR | S_IWGRP | S_IWOTH);
    else
        st.st_mode |= S_IWUSR;
    return chmod(path, st.st_mode & 07777) == 0;
}

/* There is no recycle bin on this system, so there is nothing to empty: S_OK. */
unsigned int SHEmptyRecycleBin(void *hwnd, const void *rootPath, unsigned int flags)
{
    return 0;
}

/* This file system has no compression flag: a file that exists counts as done. */
int CompressFile(const char *file)
{
    char buffer[PATH_MAX];
    return access(UnixPath(file, buffer), F_OK) == 0;
}

int UncompressFile(const char *file)
{
    char buffer[PATH_MAX];
    return access(UnixPath(file, buffer), F_OK) == 0;
}
