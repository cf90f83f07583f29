using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyDescription("Statistic module for Aqua3000 open")]
[assembly: SatelliteContractVersion("5.0.0.6")]
[assembly: AssemblyCompany("Allador Systems AG")]
[assembly: AssemblyProduct("Statistic module for Aqua 3000 open")]
[assembly: AssemblyCopyright("Copyright ©ALLADOR 2016")]
[assembly: AssemblyTrademark("ALLADOR")]
[assembly: ComVisible(false)]
[assembly: Guid("d78f0573-2222-4ba9-9488-81de7b2cd3f4")]
[assembly: AssemblyFileVersion("5.8.0.1")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("5.8.0.1")]
