/*
 * Holds the source template for the generated query classes and the text used for assembly
 * attributes. The template has two markers, {{ClassName}} and {{linq}}, which callers replace with
 * a class name and a block of C# statements. The resulting source is compiled, and its Execute
 * method is called by reflection with a jagged row array and a parameter dictionary.
 * GetAssemblyInfo fills a format string with title, product and version to produce a block of
 * assembly attribute source.
 */
using System;
using System.Collections.Generic;

namespace Quest.Spotlight.LinqDelegate
{
    public class LinqDelegateConstants
    {
        /// <summary>
        /// Marker replaced with the name of the generated class. It appears in both the class
        /// declaration and the constructor, and string.Replace substitutes every occurrence.
        /// </summary>
        public static string Linq2DTo2D_Class      = @"{{ClassName}}";
        /// <summary>
        /// Marker replaced with the caller's query statements, which land inside Execute after
        /// result has been declared.
        /// </summary>
        public static string Linq2DTo2D_Linq       = @"{{linq}}";
        /// <summary>
        /// Name of the method that callers look up by reflection. It must match the method declared
        /// in the template below.
        /// </summary>
        public static string Linq2DTo2D_MethodName = @"Execute";
        public static string Linq2DTo2D = @"   using System;                                                                                             
   using System.Collections.Generic;                                                                         
   using System.Linq;                                                                                        
   using System.Reflection;                                                                                  
   using System.Text;                                                                                        
   using System.Windows.Forms;                                                                               
                                                                                                             
   namespace Quest.Spotlight.LinqDelegate                                                                    
   {                                                                                                         
                                                                                                             
       //=====================================                                                               
       // NOTE: THIS CODE MUST BE THREAD-SAFE                                                                
       //=====================================                                                               
                                                                                                             
       public class {{ClassName}} : MarshalByRefObject                                                       
       {                                                                                                     
           public {{ClassName}}()                                                                            
           {                                                                                                 
           }                                                                                                 
                                                                                                             
           private double ToDouble(object obj)                                                               
           {                                                                                                 
               double result = 0.0;                                                                          
               try                                                                                           
               {                                                                                             
                  if(obj != null &&                                                                          
                     !DBNull.Value.Equals(obj))                                                              
                     result = Convert.ToDouble(obj);                                                         
               }                                                                                             
               catch{}                                                                                       
               return result;                                                                                
           }                                                                                                 
                                                                                                             
           private string ToString(object obj)                                                               
           {                                                                                                 
               string result = """";                                                                         
               try                                                                                           
               {                                                                                             
                  if(obj != null &&                                                                          
                     !DBNull.Value.Equals(obj))                                                              
                     result = Convert.ToString(obj);                                                         
               }                                                                                             
               catch{}                                                                                       
               return result;                                                                                
           }                                                                                                 
                                                                                                             
           public object[][] Execute(object[][] data, Dictionary<string, object> parameters)                 
           {                                                                                                 
               object[][] result = null;                                                                     
		                                                                                                        
	              {{linq}}                                                                                      
                                                                                                             
                                                                                                             
               return result;                                                                                
           }                                                                                                 
                                                                                                             
       }                                                                                                     
   }                                                                                                         
";
        /// <summary>
        /// Composite format string: {0} is the assembly title, {1} the product, and {2} the
        /// version, used for both AssemblyVersion and AssemblyFileVersion. The doubled quotes
        /// produce quoted attribute arguments in the output.
        /// </summary>
        private static string AssemblyInfo = @"  using System.Reflection;                                             
  using System.Runtime.CompilerServices;                                 
  using System.Runtime.InteropServices;                                  
                                                                         
  [assembly: AssemblyTitle(""{0}"")]                                     
  [assembly: AssemblyDescription("""")]                                  
  [assembly: AssemblyConfiguration("""")]                                
  [assembly: AssemblyCompany(""LorleFen"")]                        
  [assembly: AssemblyProduct(""{1}"")]                                   
  [assembly: AssemblyCopyright(""Copyright © LorleFen 2009"")]     
  [assembly: AssemblyTrademark("""")]                                    
  [assembly: AssemblyCulture("""")]                                      
                                                                         
  [assembly: ComVisible(false)]                                          
                                                                         
                                                                         
  [assembly: AssemblyVersion(""{2}"")]                                   
  [assembly: AssemblyFileVersion(""{2}"")]                               
";

        public static string GetAssemblyInfo( string assemblyTitle, string assemblyProduct, string version )
        {
            // Fills the three placeholders in order. A null argument becomes an empty string
            // inside its attribute.
            string info = string.Format(AssemblyInfo, assemblyTitle, assemblyProduct, version);
            return info;
        }
    }
}
