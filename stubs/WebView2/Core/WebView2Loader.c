/* Stand-in for the WebView2 package's native loader (runtimes/win-x86/native/WebView2Loader.dll), which the
   real control loads to reach the browser runtime. The stand-in control loads nothing: this library is empty,
   there for the plug-in, which copies the package's files into the host's folder. */
