using System.Reflection;    
using System.Runtime.InteropServices;
using System.Resources;
using System.Security.Permissions;

[assembly: AssemblyCompany("NorvoLia Technologies")]
[assembly: AssemblyProduct("Business Activation Infrastructure")]
[assembly: AssemblyCopyright("Copyright (C) 2004-2019, NorvoLia Technologies")]
[assembly: NeutralResourcesLanguageAttribute("en-US")]

[assembly: ComVisible(false)]

[assembly: AssemblyVersion("17.0.0.0")]
[assembly: AssemblyFileVersion("17.0.0.0")]
[assembly: AssemblyInformationalVersion("17.0.0.0-Beta-8")]

#if CONFIG_PROD
[assembly: AssemblyConfiguration("PROD")]
#else
[assembly: AssemblyConfiguration("QA")]
#endif
