/*
 * Stand-in for Windows sign-in (advapi32 LogonUser, kernel32 CloseHandle), which Mono cannot call on Linux.
 * start.sh builds it with gcc into run/lib as libadvapi32.so (and libkernel32.so) on LD_LIBRARY_PATH, with
 * USERS_FILE naming stubs/SignIn/users: one "user:password" per line. LogonUser checks the user name and
 * password against that file (the domain is not checked) and hands back the server process's own uid as the
 * token, which Mono's WindowsIdentity takes.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#ifndef USERS_FILE
#error "build with -DUSERS_FILE=\"/path/to/users\""
#endif

int LogonUser(const char *user, const char *domain, const char *password, int logonType, int logonProvider, void **token)
{
    char line[512];
    int found = 0;
    FILE *users = fopen(USERS_FILE, "r");
    (void)domain; (void)logonType; (void)logonProvider;
    if (users == NULL || user == NULL || password == NULL)
    {
        if (users) fclose(users);
        errno = EACCES;
        return 0;
    }
    while (!found && fgets(line, sizeof line, users))
    {
        char *colon = strchr(line, ':');
        line[strcspn(line, "\r\n")] = '\0';
        if (colon == NULL)
            continue;
        *colon = '\0';
        found = strcmp(line, user) == 0 && strcmp(colon + 1, password) == 0;
    }
    fclose(users);
    if (!found)
    {
        errno = EACCES;
        return 0;
    }
    *token = (void *)(intptr_t)geteuid();
    return 1;
}

int CloseHandle(void *handle)
{
    (void)handle;
    return 1;
}
