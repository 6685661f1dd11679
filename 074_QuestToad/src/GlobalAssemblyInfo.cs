using System;

[assembly: System.Reflection.AssemblyCompanyAttribute("LorleFen, Inc.")]
[assembly: System.Reflection.AssemblyCopyrightAttribute("Copyright © LorleFen 2007.")]
[assembly: System.Reflection.AssemblyTrademarkAttribute("All rights reserved.")]
[assembly: System.CLSCompliantAttribute(true)]

[assembly: System.Reflection.AssemblyVersionAttribute("6.7.0.1524")]
