/* Stand-in for CreateProcess of the Pocket PC's CoreDll.DLL, which frmMain.CreateProcessCE calls to open
 * peghelp.exe on the help page (Help Contents). The desktop has neither: this writes the program and the
 * command line that it was asked to start to standard error and returns success (TRUE).
 * UltimateAdvantage.csproj builds it with gcc into libcoredll.so beside the program; the dllmap in
 * App.config maps CoreDll.DLL to it. */
#include <stdio.h>

int CreateProcess(const char *imageName, const char *cmdLine, void *process, void *thread, int inheritHandles,
	int creationFlags, void *environment, void *curDir, void *startInfo, void *processInfo)
{
	fprintf(stderr, "CreateProcess: %s %s\n", imageName ? imageName : "", cmdLine ? cmdLine : "");
	fflush(stderr);
	return 1;
}
