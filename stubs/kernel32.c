/*
 * Stand-in for Windows' kernel32.dll, which this host does not have: only the two calls that
 * Win32.cs imports. The process already has its terminal here, so attaching a console and
 * detaching from it leave everything as it is, and both report success.
 * Built as stubs/libkernel32.so and loaded with LD_PRELOAD (see README.md).
 */
int AllocConsole(void)
{
    return 1;
}

int FreeConsole(void)
{
    return 1;
}
