using System;
using System.Xml;
using System.Drawing;
using System.Diagnostics;
using Quest.Toad.Util;

namespace Quest.Toad.ExternalTools
{

  /// <summary>
  /// Class representing an external application.
  /// </summary>
  public sealed class ExternalTool
  {
    private string title;
    private string command;
    private string arguments;

    /// <summary>
    /// The Title applied when this tool shows as a menu item.
    /// </summary>
    public string Title
    {
      get
      {
        return title;
      }
      set
      {
        title = value;
      }
    }


    /// <summary>
    /// The executable to run
    /// </summary>
    public string Command
    {
      get
      {
        return command;
      }
      set
      {
        command = value;
      }
    }


    /// <summary>
    /// Parameters to apply when applicable.
    /// </summary>
    public string Arguments
    {
      get
      {
        return arguments;
      }
      set
      {
        arguments = value;
      }
    }


    /// <summary>
    /// The icon applicable to this tool.
    /// </summary>
    public Icon Icon
    {
      get
      {
        try
        {
          // ExtractAssociatedIcon throws on an empty or unusable path and on a missing file; both
          // cases yield null so a menu can show the tool without an icon.
          return Icon.ExtractAssociatedIcon(command);
        }
        catch (ArgumentException)
        {
          return null;
        }
        catch (System.IO.FileNotFoundException)
        {
          return null;
        }
      }
    }


    /// <summary>
    /// Initialize with XML configuration file
    /// </summary>
    /// <param name="source">The node to read the tool from</param>
    public void FromXmlNode(XmlNode source)
    {
      // Elements absent from the node leave the current field value in place.
      XmlUtil.TryGetElement(source, "Title", ref title);
      XmlUtil.TryGetElement(source, "Command", ref command);
      XmlUtil.TryGetElement(source, "Arguments", ref arguments);
    }


    /// <summary>
    /// Write to XML configuration file
    /// </summary>
    /// <param name="doc">The document to write the node into</param>
    /// <returns>XMLNode to insert</returns>
    public XmlNode AsXmlNode(XmlDocument doc)
    {
      // The element is named "Command", the same as its child element holding the executable.
      XmlElement node = doc.CreateElement("Command");
      XmlUtil.SetElement(node, "Title", Title);
      XmlUtil.SetElement(node, "Command", Command);
      XmlUtil.SetElement(node, "Arguments", Arguments);
      return node;
    }


    /// <summary>
    /// Execute application
    /// </summary>
    public void Execute()
    {
      ProcessStartInfo info = new ProcessStartInfo(command, arguments);

      // This may cause an exception
      try
      {
        // Win32Exception is raised when the executable cannot be found or started; other
        // exceptions pass through unchanged.
        Process.Start(info);
      }
      catch (System.ComponentModel.Win32Exception e)
      {
        // The message carries title, command and the system reason so the caller can show it
        // directly.
        string ex = Util.Global.GetString(typeof (ExternalTool), "Could not invoke \"{0} - {1}\".\r\n{2}", new object[] { title, command, e.Message });
        throw new ArgumentException(ex);
      }
    }


    public bool IsValid
    {
      get
      {
        // Arguments may be empty; only a title and a command are required.
        if (String.IsNullOrEmpty(command) || String.IsNullOrEmpty(title))
          return false;
        else
          return true;
      }
    }

    public override string ToString()
    {
      return Title;
    }
  }
}
