/*
 * Stand-in for t_joy_dll.dll and t_joy_dll64.dll, the gamepad driver (a device): the buttons
 * are read from the state file named by the environment variable T_JOY_STATE, one character a
 * button from the first, '1' for pressed. Built by the Makefile beside it under both names.
 */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

int InitJoyStick(void)
{
    const char *path = getenv("T_JOY_STATE");
    return path != NULL && access(path, F_OK) == 0;
}

int GetJoyStickKey(short num)
{
    const char *path = getenv("T_JOY_STATE");
    FILE *fp;
    int c = EOF, i;
    if (path == NULL || num < 1 || (fp = fopen(path, "r")) == NULL)
    {
        return 0;
    }
    /* the num-th character, from 1 */
    for (i = 0; i < num; i++)
    {
        c = fgetc(fp);
    }
    fclose(fp);
    return c == '1';
}
