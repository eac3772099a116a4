/* Stand-in for kernel32's LoadLibrary/FreeLibrary off Windows (ComUtil.FindComsAsync asks for FTDI's driver with them). */
#include <dlfcn.h>
void *LoadLibrary(const char *name) { return dlopen(name, RTLD_NOW); }
int FreeLibrary(void *h) { return h ? dlclose(h) == 0 : 0; }
