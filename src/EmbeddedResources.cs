using System.IO;
using System.Reflection;

internal class EmbeddedResources: object
{
    
    public EmbeddedResources()
    {
    }
    
    // The text of the manifest resource named name, or whose name ends in "." + name; null when there is none.
    internal static string GetResourceStreamString(Assembly assembly, string name)
    {
        // A null assembly means this code's own assembly.
        if ((assembly == null))
        {
            assembly = Assembly.GetExecutingAssembly();
        }
        // The first match in manifest order wins when several names end in "." + name.
        foreach (string resourceName in assembly.GetManifestResourceNames())
        {
            if (((resourceName == name) 
                        || resourceName.EndsWith(("." + name))))
            {
                using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
                {
                    return reader.ReadToEnd();
                }
            }
        }
        return null;
    }
}
