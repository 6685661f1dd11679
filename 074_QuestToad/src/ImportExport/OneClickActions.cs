/*
 * Builds an export job description as XML from a fixed template, fills in the target format, file
 * location and data sources, and hands it to ExportEngine to run. Most public entry points load
 * OneClick.ExportOneClick into a fresh XmlDocument, check for Excel instance formats that the
 * Excel interop assembly can load, and rewrite the FileConfiguration node through
 * PrepareFileConfiguration. The StartExportEngine and StartExportEngineInternal overloads all
 * funnel into the seven-argument StartExportEngineInternal; entry points given ITrl arrays instead
 * build the engine straight from the XML. When no sources are passed in, FindExportSourceItems
 * walks the main form's focused document and controls to find the grid, result set or query to
 * export. Two static flags are shared across calls: supportMaster decides whether a master-detail
 * document may be exported, and alreadyDisplayedMessage keeps one export run from showing a second
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using Quest.Toad.Grid;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;
using System.Drawing;
using Quest.Toad.ScriptResults;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Trl;
using Quest.Toad.DatabaseBrowser;
using System.IO;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.ObjectDetails;
using ActiproSoftware.UIStudio.Dock;
using DevExpress.XtraBars;
using Quest.Toad.MasterDetail;
using Quest.Toad.WebBrowser;
using Quest.Toad.Analyst;
using System.Diagnostics;

namespace Quest.Toad.ImportExport
{
  /// <summary>
  /// Has only static members, so every call shares the two flags below; there is no per-export
  /// object to carry state between steps.
  /// </summary>
  public sealed class OneClickActions
  {
    /// <summary>
    /// Reset to false at the start of each StartExportEngineInternal run, before the source search.
    /// It is set to true when the cross-query warning or the master-detail refusal is shown. That
    /// stops the closing "did not find any result sets" dialog from appearing on top of a warning
    /// the user has already seen.
    /// </summary>
    private static bool alreadyDisplayedMessage;
    /// <summary>
    /// Read only by FindExportSourceItems. When it is false and the active document is a
    /// MasterDetailForm, the search refuses and returns null. Entry points set it to true just
    /// around the export call and clear it in a finally block, so it returns to false even when the
    /// export throws.
    /// </summary>
    private static bool supportMaster = false;

    /// <summary>
    /// Tells the engine to write the rows sideways into an Excel instance. Table source type means
    /// only a grid's FastTable or a result's table is used, never a SQL query.
    /// PrepareFileConfiguration is not called, so apart from Transpose the template's
    /// FileConfiguration values go to the engine as they are.
    /// </summary>
    public static void ExportToExcelInstanceTranspose()
    {
        XmlDocument doc = new XmlDocument();
        if (CheckPIA(FileFormatType.ExcelInstance))
        {
            supportMaster = true;
            try
            {
                // Setting InnerXml replaces the whole document with the template, and each call
                // builds its own document, so one export never sees attributes added by another.
                doc.InnerXml = OneClick.ExportOneClick;
                XmlNode fileConfiguration = doc.SelectSingleNode("//FileConfiguration");
                if (fileConfiguration != null)
                {
                    // XmlAttributeCollection.Append drops an existing attribute of the same name
                    // before adding the new one, so the node ends up with a single Transpose
                    // attribute holding "True".
                    fileConfiguration.Attributes.Append(doc.CreateAttribute("Transpose")).Value = true.ToString();
                }
                StartExportEngine(doc, ExportSourceType.Table);
            }
            finally
            {
                supportMaster = false;
            }
        }
    }

    /// <summary>
    /// Used by the data-cleansing flow, which supplies its own CommandResult instead of relying on
    /// focus. The result's SQL is written into the XML's Queries node and the same result is also
    /// passed as the only source item. postHandle is attached to the engine's OnTablesDone event.
    /// supportMaster is not set here because no focus search takes place.
    /// </summary>
    public static void ExportToExcelInstanceTransposeForCleansing(CommandResult result, EventHandler postHandle)
    {
        XmlDocument doc = new XmlDocument();
        if (CheckPIA(FileFormatType.ExcelInstance))
        {
            doc.InnerXml = OneClick.ExportOneClick;

            // Indicate that this export should be written out sideways
            XmlNode fileConfiguration = doc.SelectSingleNode("//FileConfiguration");
            if (fileConfiguration != null)
            {
                fileConfiguration.Attributes.Append(doc.CreateAttribute("Transpose")).Value = true.ToString();
            }

            // Throws if the template lacks a Queries node, because AppendQueryNode dereferences
            // the node it selects without a check.
            AppendQueryNode(doc, result);

            // The arguments are forAnalystReport false and usedByCleansingAutomation false, so the
            // engine starts through BeginExport with the OneClickAction entry point; only the
            // callback differs from a plain one-click export.
            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// With a non-empty ITrl array, each TRL's Location becomes a Table element, and the engine
    /// reads its sources from that XML alone. A null or empty array falls back to exporting
    /// whatever grid or result set currently has focus.
    /// </summary>
    public static void ExportToExcelInstance(object sender, ITrl[] trls)
    {
      XmlDocument doc = new XmlDocument();
      if (CheckPIA(FileFormatType.ExcelInstance))
      {
          supportMaster = true;
          try{
        doc.InnerXml = OneClick.ExportOneClick;

        // Append sender supplied trl's to the XML
        XmlNode tables = doc.SelectSingleNode("//Tables");
        // All three checks must pass for the Table elements to be used; an empty array is treated
        // the same as no array and goes to StartExportEngine.
        if (tables != null && trls != null && trls.Length > 0)
        {
          foreach (ITrl trl in trls)
            tables.AppendChild(doc.CreateElement("Table")).InnerText = trl.Location;
          // This engine is built from the XML string only, with no source objects or column
          // orders, so the Table elements are its sole input.
          ExportEngine exportEngine = new ExportEngine(doc.InnerXml);
          // An AnalystExcelForm sender marks the export as SendToReport; any other sender,
          // including null, gets OneClickAction. Both paths start through BeginExport here.
          if (sender is AnalystExcelForm)
            exportEngine.BeginExport(EntryPointType.SendToReport);
          else
            exportEngine.BeginExport(EntryPointType.OneClickAction);
        }
        else
          StartExportEngine(doc);
          }
          finally
          {
              supportMaster = false;
          }
      }
    }

    /// <summary>
    /// Prefers table data, then the result's SQL, through the TablePreferred rules in
    /// StartExportEngineInternal. forAnalystReport is passed as true whatever the sender is, so
    /// this path always starts with BeginExportNotInThread and SendToReport. A null commandResult
    /// makes the engine search the focused window instead.
    /// </summary>
    public static void ExportToExcelInstance(object sender, CommandResult commandResult)
    {
        XmlDocument doc = new XmlDocument();
        if (CheckPIA(FileFormatType.ExcelInstance))
        {
            supportMaster = true;
            try
            {
                doc.InnerXml = OneClick.ExportOneClick;
                // supportMaster is true for the duration of this call, so a focused master-detail
                // document is accepted when commandResult is null.
                StartExportEngine(doc, ExportSourceType.TablePreferred, commandResult, true);
            }
            finally
            {
                supportMaster = false;
            }
        }
    }

    /// <summary>
    /// Same cleansing pattern as the transposed version, but without the Transpose attribute. The
    /// result's SQL goes into the Queries node and the result itself becomes the single Query
    /// source.
    /// </summary>
    public static void ExportToExcelInstanceForCleansing(CommandResult result, EventHandler postHandle)
    {
        XmlDocument doc = new XmlDocument();
        if (CheckPIA(FileFormatType.ExcelInstance))
        {
            doc.InnerXml = OneClick.ExportOneClick;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Exports a caller-built SourceItem under TablePreferred. Like the CommandResult overload, it
    /// passes forAnalystReport as true, so the engine starts with BeginExportNotInThread and
    /// SendToReport.
    /// </summary>
    public static void ExportToExcelInstance(object sender, SourceItem item)
    {
        XmlDocument doc = new XmlDocument();
        if (CheckPIA(FileFormatType.ExcelInstance))
        {
            supportMaster = true;
            try
            {
                doc.InnerXml = OneClick.ExportOneClick;
                StartExportEngineInternal(doc, ExportSourceType.TablePreferred, new SourceItem[] { item }, true);
            }
            finally
            {
                supportMaster = false;
            }
        }
    }
    /// <summary>
    /// Exports the focused data into the Excel workbook that is already open, starting at its
    /// active cell. For this format PrepareFileConfiguration sets ExcelUseOpen to True and
    /// ExcelAtType to ActiveCell, and it shows no save dialog.
    /// </summary>
    public static void ExportToExcelActive(object sender, ITrl[] trls)
    {
      if (CheckPIA(FileFormatType.ExcelInstanceActive))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;
          // The early return happens before supportMaster is set, so a failed preparation leaves
          // the flag untouched. It returns false when FileConfiguration is missing, or when a save
          // dialog is shown and cancelled.
          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceActive))
              return;

          supportMaster = true;
          try
          {
              StartExportEngine(doc);
          }
          finally
          {
              supportMaster = false;
          }
      }
    }

    /// <summary>
    /// The cleansing counterpart of ExportToExcelActive: the same configuration for the open
    /// workbook, but the supplied result is the Query source and postHandle runs when the engine
    /// reports that its tables are done.
    /// </summary>
    public static void ExportToExcelActiveForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstanceActive))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceActive))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// The PIA check uses ExcelInstanceActive because CheckPIA's list does not contain
    /// ExcelInstanceActiveNewSheet, and passing that value would skip the check entirely. The
    /// configuration step receives the NewSheet value, which sets ExcelAtType to NewWorksheet.
    /// </summary>
    public static void ExportToExcelActiveNewSheet(object sender, ITrl[] trls)
    {
      if (CheckPIA(FileFormatType.ExcelInstanceActive))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;

          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceActiveNewSheet))
              return;

          supportMaster = true;
          try
          {
              StartExportEngine(doc);
          }
          finally
          {
              supportMaster = false;
          }
      }
    }

    /// <summary>
    /// Cleansing version of the new-sheet export. It keeps the same PIA check on
    /// ExcelInstanceActive and the same NewWorksheet insert mode.
    /// </summary>
    public static void ExportToExcelActiveNewSheetForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstanceActive))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceActiveNewSheet))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Exports as a linked query into a new Excel instance. Under the Query source type, only items
    /// with SQL are used, and SQL containing cross queries stops the export. supportMaster stays
    /// false, so a focused master-detail document is refused with a warning.
    /// </summary>
    public static void ExportToExcelQuery()
    {
      if (CheckPIA(FileFormatType.ExcelInstanceQuery))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;

          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQuery))
              return;

          StartExportEngine(doc, ExportSourceType.Query);
      }
    }

    /// <summary>
    /// Cleansing version of the linked-query export. The supplied result goes through the same
    /// Query checks, including the cross-query rejection.
    /// </summary>
    public static void ExportToExcelQueryForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstanceQuery))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQuery))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Linked-query export into the open workbook. The configuration step marks ExcelUseOpen and
    /// ActiveCell, and the Query source rules apply as in ExportToExcelQuery.
    /// </summary>
    public static void ExportToExcelQueryActive()
    {
      if (CheckPIA(FileFormatType.ExcelInstanceQueryActive))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;

          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQueryActive))
              return;

          StartExportEngine(doc, ExportSourceType.Query);
      }
    }

    /// <summary>
    /// Cleansing version of the linked-query export into the open workbook.
    /// </summary>
    public static void ExportToExcelQueryActiveForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstanceQueryActive))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQueryActive))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Pivot export built from a linked query. Only the format written into FileConfiguration
    /// differs from ExportToExcelQuery, so any pivot behaviour lives in the engine.
    /// </summary>
    public static void ExportToExcelQueryPivot()
    {
      if (CheckPIA(FileFormatType.ExcelInstanceQueryPivot))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;

          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQueryPivot))
              return;

          StartExportEngine(doc, ExportSourceType.Query);
      }
    }

    /// <summary>
    /// Cleansing version of the linked-query pivot export.
    /// </summary>
    public static void ExportToExcelQueryPivotForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstanceQueryPivot))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQueryPivot))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Linked-query pivot export into the open workbook, with ExcelUseOpen set and the insert mode
    /// set to ActiveCell.
    /// </summary>
    public static void ExportToExcelQueryPivotActive()
    {
      if (CheckPIA(FileFormatType.ExcelInstanceQueryPivotActive))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;

          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQueryPivotActive))
              return;

          StartExportEngine(doc, ExportSourceType.Query);
      }
    }

    /// <summary>
    /// Cleansing version of the linked-query pivot export into the open workbook.
    /// </summary>
    public static void ExportToExcelQueryPivotActiveForCleansing(CommandResult result, EventHandler postHandle)
    {       
        if (CheckPIA(FileFormatType.ExcelInstanceQueryPivotActive))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceQueryPivotActive))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Pivot export from table data. StartExportEngine(doc) uses TablePreferred, so table data wins
    /// over SQL. supportMaster is not set, so master-detail documents are refused.
    /// </summary>
    public static void ExportToExcelPivot()
    {
      if (CheckPIA(FileFormatType.ExcelInstancePivot))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;

          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstancePivot))
              return;

          StartExportEngine(doc);
      }
    }

    /// <summary>
    /// Cleansing version of the table pivot export. Unlike the focus path, it passes the supplied
    /// result under the Query source type.
    /// </summary>
    public static void ExportToExcelPivotForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstancePivot))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstancePivot))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Table pivot export into the open workbook, configured with ExcelUseOpen and ActiveCell.
    /// </summary>
    public static void ExportToExcelPivotActive()
    {
      if (CheckPIA(FileFormatType.ExcelInstancePivotActive))
      {
          XmlDocument doc = new XmlDocument();
          doc.InnerXml = OneClick.ExportOneClick;
          if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstancePivotActive))
              return;

          StartExportEngine(doc);
      }
    }

    /// <summary>
    /// Cleansing version of the table pivot export into the open workbook.
    /// </summary>
    public static void ExportToExcelPivotActiveForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstancePivotActive))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;
            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstancePivotActive))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Column chart export. The chart format sits in PrepareFileConfiguration's open-workbook
    /// group, so it also sets ExcelUseOpen and the ActiveCell insert mode. Sources follow the
    /// TablePreferred rules.
    /// </summary>
    public static void ExportToExcelInstanceColumnChart()
    {
        if (CheckPIA(FileFormatType.ExcelInstanceColumnChart))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceColumnChart))
                return;

            StartExportEngine(doc);
        }
    }

    /// <summary>
    /// Cleansing version of the column chart export, with the supplied result as the only Query
    /// source.
    /// </summary>
    public static void ExportToExcelInstanceColumnChartForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstanceColumnChart))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstanceColumnChart))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Pie chart export, configured like the column chart for the open workbook, with the
    /// ActiveCell insert mode.
    /// </summary>
    public static void ExportToExcelInstancePieChart()
    {
        if (CheckPIA(FileFormatType.ExcelInstancePieChart))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstancePieChart))
                return;

            StartExportEngine(doc);
        }
    }

    /// <summary>
    /// Cleansing version of the pie chart export.
    /// </summary>
    public static void ExportToExcelInstancePieChartForCleansing(CommandResult result, EventHandler postHandle)
    {
        if (CheckPIA(FileFormatType.ExcelInstancePieChart))
        {
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = OneClick.ExportOneClick;

            if (!PrepareFileConfiguration(doc, FileFormatType.ExcelInstancePieChart))
                return;

            AppendQueryNode(doc, result);

            StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
        }
    }

    /// <summary>
    /// Transposed export to an Excel file on disk. File formats are not in CheckPIA's list, so no
    /// interop check runs. The save dialog may appear, and cancelling it returns before any flag is
    /// set.
    /// </summary>
    public static void ExportToExcelFileTranspose()
    {
      XmlDocument doc = new XmlDocument();

      doc.InnerXml = OneClick.ExportOneClick;

      // PrepareFileConfiguration runs first, so Transpose is added to a node whose directory, name
      // and extension have already been filled in.
      if (!PrepareFileConfiguration(doc, FileFormatType.ExcelFile))
        return;

      // Indicate that this export should be written out sideways
      XmlNode fileConfiguration = doc.SelectSingleNode("//FileConfiguration");
      if (fileConfiguration != null)
      {
        fileConfiguration.Attributes.Append(doc.CreateAttribute("Transpose")).Value = true.ToString();
      }

      supportMaster = true;
      try{
      StartExportEngine(doc, ExportSourceType.Table);
      }
      finally {
          supportMaster = false;
      }
    }

    /// <summary>
    /// Cleansing version of the transposed file export. The save dialog and its cancel path are the
    /// same, and the supplied result becomes the only Query source.
    /// </summary>
    public static void ExportToExcelFileTransposeForCleansing(CommandResult result, EventHandler postHandle)
    {
        XmlDocument doc = new XmlDocument();

        doc.InnerXml = OneClick.ExportOneClick;

        if (!PrepareFileConfiguration(doc, FileFormatType.ExcelFile))
            return;

        // Indicate that this export should be written out sideways
        XmlNode fileConfiguration = doc.SelectSingleNode("//FileConfiguration");
        if (fileConfiguration != null)
        {
            fileConfiguration.Attributes.Append(doc.CreateAttribute("Transpose")).Value = true.ToString();
        }

        AppendQueryNode(doc, result);

        StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
    }
    /// <summary>
    /// Exports to an Excel file. Given TRLs, it lists their locations as Table elements and leaves
    /// supportMaster false, because no focus search happens on that path. Without them, it searches
    /// focus with master-detail allowed.
    /// </summary>
    public static void ExportToExcelFile(object sender, ITrl[] trls)
    {
      XmlDocument doc = new XmlDocument();

      doc.InnerXml = OneClick.ExportOneClick;

      if (!PrepareFileConfiguration(doc, FileFormatType.ExcelFile))
        return;

      // Append sender supplied trl's to the XML
      XmlNode tables = doc.SelectSingleNode("//Tables");
      if (tables != null && trls != null && trls.Length > 0)
      {
        foreach (ITrl trl in trls)
          tables.AppendChild(doc.CreateElement("Table")).InnerText = trl.Location;
        // StartExportEngine(doc) is still used even though the XML lists tables, so the engine
        // also gets sources from the focus search.
        StartExportEngine(doc);
      }
      else
      {
          supportMaster = true;
          try
          {
              StartExportEngine(doc);
          }
          finally
          {
              supportMaster = false;
          }
      }
    }

    /// <summary>
    /// Cleansing version of the Excel file export. The save dialog can still cancel it before any
    /// query is appended.
    /// </summary>
    public static void ExportToExcelFileForCleansing(CommandResult result, EventHandler postHandle)
    {
        XmlDocument doc = new XmlDocument();

        doc.InnerXml = OneClick.ExportOneClick;

        if (!PrepareFileConfiguration(doc, FileFormatType.ExcelFile))
            return;

        AppendQueryNode(doc, result);
        StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
    }

    /// <summary>
    /// Writes to a file name chosen by the caller, using the PrepareFileConfiguration overload that
    /// shows no dialog and returns nothing. The sender decides the report mode for both branches.
    /// With TRLs a report export uses BeginExportNotInThread; otherwise it uses BeginExport.
    /// </summary>
    public static void ExportToExcelFile(object sender, string fileName, CommandResult commandResult, ITrl[] trls)
    {
      bool forReport = sender is AnalystExcelForm;
      XmlDocument doc = new XmlDocument();

      doc.InnerXml = OneClick.ExportOneClick;

      // A null or empty fileName leaves the template's directory, name and extension as they are;
      // only FileFormatType is written.
      PrepareFileConfiguration(doc, fileName, FileFormatType.ExcelFile);

      // Append sender supplied trl's to the XML
      XmlNode tables = doc.SelectSingleNode("//Tables");
      if (tables != null && trls != null && trls.Length > 0)
      {
        foreach (ITrl trl in trls)
        {
          tables.AppendChild(doc.CreateElement("Table")).InnerText = trl.Location;
        }
        ExportEngine exportEngine = new ExportEngine(doc.InnerXml);
        if (forReport)
          exportEngine.BeginExportNotInThread(EntryPointType.SendToReport);
        else
          exportEngine.BeginExport(EntryPointType.OneClickAction);
      }
      else
      {
          supportMaster = true;
          try
          {
              // forReport is passed through, so an AnalystExcelForm sender gets
              // BeginExportNotInThread with SendToReport. A null commandResult falls back to the
              // focus search, with master-detail allowed.
              StartExportEngine(doc, ExportSourceType.TablePreferred, commandResult, forReport);
          }
          finally
          {
              supportMaster = false;
          }
      }
    }

    /// <summary>
    /// Same file-name export for a caller-built SourceItem. The item is exported under
    /// TablePreferred with the sender-derived report flag.
    /// </summary>
    public static void ExportToExcelFile(object sender, string fileName, SourceItem item)
    {
        bool forReport = sender is AnalystExcelForm;
        XmlDocument doc = new XmlDocument();

        doc.InnerXml = OneClick.ExportOneClick;

        PrepareFileConfiguration(doc, fileName, FileFormatType.ExcelFile);

        supportMaster = true;
        try
        {
            StartExportEngineInternal(doc, ExportSourceType.TablePreferred, new SourceItem[] { item }, forReport);
        }
        finally
        {
            supportMaster = false;
        }
    }

    /// <summary>
    /// The caller owns doc, and it is passed to the engine unchanged. With usedByAutomation true, a
    /// failure to find sources throws instead of showing a dialog, and a successful export starts
    /// with BeginExportNotInThread and the Automation entry point.
    /// </summary>
    public static void ExportToCsvForDataCleansing(XmlDocument doc, CommandResult resultSet, bool usedByAutomation)
    {
        StartExportEngineForDataCleansing(doc, ExportSourceType.TablePreferred, resultSet, false, usedByAutomation);
    }

    /// <summary>
    /// A QueryTrl source is added to the engine's sources directly, before the sourceType switch is
    /// reached, so the type argument does not filter it.
    /// </summary>
    public static void ExportToCsvForDataCleansing(XmlDocument doc, ExportSourceType type, QueryTrl queryTrl, bool usedByAutomation)
    {
        StartExportEngineInternal(doc, type, new SourceItem[] { new SourceItem(queryTrl) }, false, usedByAutomation);
    }

    /// <summary>
    /// Exports for the decision-point caller. It always starts with BeginExportNotInThread and the
    /// Automation entry point, unless a report flag were set, which this method never does.
    /// </summary>
    public static void ExportToCsvForDecisionPoint(XmlDocument doc, ExportSourceType type, QueryTrl queryTrl)
    {
        if (queryTrl != null)
        {
            // If a query trl is supplied directly, do the export called from Decision Point
            StartExportEngineInternal(doc, type, new SourceItem[] { new SourceItem(queryTrl) }, false, false, true, null);
        }
        else
        {
            // If no specific query trl is supplied, take the source item(s) Excel export would find, and do the export for Decision Point using those.
            SourceItem[] sources = null;

            // The search runs inside a delegate passed to Global.Invoke, and its result is carried
            // out through the captured sources variable.
            Toad.Util.Global.Invoke(new Action(delegate ()
            {
                sources = FindExportSourceItems(ExportSourceType.TablePreferred);
            }));

            // If sources is still null here, StartExportEngineInternal runs the focus search again
            // on its own. An empty array goes to the "did not find any result sets to process to
            // this type of export" branch.
            StartExportEngineInternal(doc, type, sources, false, false, true, null);
        }
    }

    /// <summary>
    /// CSV export to a file. There is no interop check, and the save dialog may appear. TRLs become
    /// Table elements for an engine built from the XML alone; otherwise the focused data is
    /// exported under TablePreferred, with master-detail refused.
    /// </summary>
    public static void ExportToCSVFile(object sender, ITrl[] trls)
    {
      XmlDocument doc = new XmlDocument();

      doc.InnerXml = OneClick.ExportOneClick;

      if (!PrepareFileConfiguration(doc, FileFormatType.CommaSeperatedValues))
        return;

      // Append sender supplied trl's to the XML
      XmlNode tables = doc.SelectSingleNode("//Tables");
      if (tables != null && trls != null && trls.Length > 0)
      {
        foreach (ITrl trl in trls)
          tables.AppendChild(doc.CreateElement("Table")).InnerText = trl.Location;
        ExportEngine exportEngine = new ExportEngine(doc.InnerXml);
        exportEngine.BeginExport(EntryPointType.OneClickAction);
      }
      else
        StartExportEngine(doc);
    }

    /// <summary>
    /// Cleansing version of the CSV export, with the supplied result as the only Query source and
    /// postHandle on OnTablesDone.
    /// </summary>
    public static void ExportToCSVFileForCleansing(CommandResult result, EventHandler postHandle)
    {
        XmlDocument doc = new XmlDocument();

        doc.InnerXml = OneClick.ExportOneClick;

        if (!PrepareFileConfiguration(doc, FileFormatType.CommaSeperatedValues))
            return;

        AppendQueryNode(doc, result);

        StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
    }

    /// <summary>
    /// HTML table export to a file, following the same TRL-or-focus pattern as the CSV export. The
    /// default name and the "html" extension come from PrepareFileConfiguration.
    /// </summary>
    public static void ExportToHTMLFile(object sender, ITrl[] trls)
    {
      XmlDocument doc = new XmlDocument();

      doc.InnerXml = OneClick.ExportOneClick;

      if (!PrepareFileConfiguration(doc, FileFormatType.HtmlTable))
        return;

      // Append sender supplied trl's to the XML
      XmlNode tables = doc.SelectSingleNode("//Tables");
      if (tables != null && trls != null && trls.Length > 0)
      {
        foreach (ITrl trl in trls)
          tables.AppendChild(doc.CreateElement("Table")).InnerText = trl.Location;
        ExportEngine exportEngine = new ExportEngine(doc.InnerXml);
        exportEngine.BeginExport(EntryPointType.OneClickAction);
      }
      else
        StartExportEngine(doc);
    }

    /// <summary>
    /// Cleansing version of the HTML export.
    /// </summary>
    public static void ExportToHTMLFileForCleansing(CommandResult result, EventHandler postHandle)
    {
        XmlDocument doc = new XmlDocument();

        doc.InnerXml = OneClick.ExportOneClick;

        if (!PrepareFileConfiguration(doc, FileFormatType.HtmlTable))
            return;

        AppendQueryNode(doc, result);

        StartExportEngineInternal(doc, ExportSourceType.Query, new SourceItem[] { new SourceItem(result) }, false, false, postHandle);
    }

    /// <summary>
    /// This and the overloads below only fill in defaults: TablePreferred, no CommandResult, and no
    /// report flag.
    /// </summary>
    private static void StartExportEngine(XmlDocument doc)
    {
      StartExportEngine(doc, ExportSourceType.TablePreferred, null, false);
    }

    private static void StartExportEngine(XmlDocument doc, ExportSourceType sourceType)
    {
      StartExportEngine(doc, sourceType, null);
    }
    
    private static void StartExportEngine(XmlDocument doc, ExportSourceType sourceType, CommandResult commandResult)
    {
      StartExportEngine(doc, sourceType, commandResult, false);
    }

    private static void StartExportEngine(XmlDocument doc, ExportSourceType sourceType, CommandResult commandResult, bool forAnalystReport)
    {
      // Wraps a given result in a one-element array. A null result passes null on, which is what
      // makes the internal method search the focused window.
      if (commandResult != null)
        StartExportEngineInternal(doc, sourceType, new SourceItem[] { new SourceItem(commandResult) }, forAnalystReport);
      else
        StartExportEngineInternal(doc, sourceType, null, forAnalystReport);
    }

    /// <summary>
    /// Same wrapping as above, but it carries the automation flag, so a missing source throws
    /// instead of opening a dialog.
    /// </summary>
    private static void StartExportEngineForDataCleansing(XmlDocument doc, ExportSourceType sourceType, CommandResult commandResult, bool forAnalystReport, bool usedByAutomation)
    {
        if (commandResult != null)
            StartExportEngineInternal(doc, sourceType, new SourceItem[] { new SourceItem(commandResult) }, forAnalystReport, usedByAutomation);
        else
            StartExportEngineInternal(doc, sourceType, null, forAnalystReport, usedByAutomation);
    }

    /// <summary>
    /// Defaults usedByCleansingAutomation to false.
    /// </summary>
    private static void StartExportEngineInternal(XmlDocument doc, ExportSourceType sourceType, SourceItem[] items, bool forAnalystReport)
    {
        StartExportEngineInternal(doc, sourceType, items, forAnalystReport, false);
    }
    /// <summary>
    /// Defaults postHandle to null, so no OnTablesDone handler is attached.
    /// </summary>
    private static void StartExportEngineInternal(XmlDocument doc, ExportSourceType sourceType, Quest.Toad.ImportExport.SourceItem[] items, bool forAnalystReport, bool usedByCleansingAutomation)
    {
        StartExportEngineInternal(doc, sourceType, items, forAnalystReport, usedByCleansingAutomation, null);
    }
    /// <summary>
    /// Defaults usedByDecisionPoint to false.
    /// </summary>
    private static void StartExportEngineInternal(XmlDocument doc, ExportSourceType sourceType, Quest.Toad.ImportExport.SourceItem[] items, bool forAnalystReport, bool usedByCleansingAutomation, EventHandler postHandle)
    {
        StartExportEngineInternal(doc, sourceType, items, forAnalystReport, usedByCleansingAutomation, false, postHandle);
    }
    /// <summary>
    /// Turns source items into the engine's parallel arrays of source objects and column orders.
    /// When items is null, they come from the focused window. Each item's QueryTrl wins; otherwise
    /// sourceType chooses between its SQL, its grid FastTable and its result table, and items with
    /// nothing suitable are skipped. With no items at all, batch mode or cleansing automation
    /// throws; otherwise a dialog appears, unless a warning was already shown in this run.
    /// </summary>
    private static void StartExportEngineInternal(XmlDocument doc, ExportSourceType sourceType, Quest.Toad.ImportExport.SourceItem[] items, bool forAnalystReport, bool usedByCleansingAutomation, bool usedByDecisionPoint, EventHandler postHandle)
    {
      // Gets resultset and then the query the export will be done on
      SourceItem[] sourceItems = items;

      // Set user notification flag so they don't get annoyed.
      alreadyDisplayedMessage = false;

      // Check to see if result set contains cross queries
      bool hasCrossQueries = false;

      // If sourceItems is null, then look on main screen.
      if (sourceItems == null)
        sourceItems = FindExportSourceItems(sourceType);

      // A null return from FindExportSourceItems (master-detail refusal) and an empty array both
      // take the else branch. The refusal has already set alreadyDisplayedMessage, so interactive
      // users see only one message.
      if (sourceItems != null && sourceItems.Length > 0)
      {
        List<Object> exportSources = new List<object>();
        // Each Add to exportSources below is paired with exactly one Add here, so index i in both
        // lists refers to the same source.
        List<int[]> exportSourceColumnOrder = new List<int[]>();

        foreach (SourceItem item in sourceItems)
        {
          FastTable fastTable = item.FastTable;
          CommandResult commandResult = item.CommandResult;
          QueryTrl queryTrl = item.QueryTrl;
          // The column order is read before deciding whether the item is used, and is kept only
          // alongside a source that is added.
          int[] columnOrder = item.GetColumnOrder();

          // An item carrying a QueryTrl is exported as that query whatever sourceType says.
          if (queryTrl != null)
          {
            exportSources.Add(queryTrl);
            exportSourceColumnOrder.Add(columnOrder);
          }
          else
          {
            switch (sourceType)
            {
              case ExportSourceType.Query:
                // Check to see if the CommandResult contains a valid SQL to use for the export, otherwise skip the entry
                if (commandResult == null || commandResult.Command == null)
                  continue;

                // Check to see if the Command has cross queries
                bool crossQueryFlag = false;
                // SqlCheck sees both the result's file name and its command. hasCrossQueries is
                // recomputed for each item, and the first item that flags cross queries ends the
                // loop.
                hasCrossQueries = SqlCheck.CheckforXQuerySQL(commandResult.FileName, commandResult.Command, ref crossQueryFlag);

                // If the result set has corss queries, you cannot export the linked query 
                if (hasCrossQueries)
                {
                  // Notify the user
                  string message = Global.GetString(typeof(OneClickActions), "Results containing cross queries cannot be exported to Excel using a linked query. Please choose Export to Excel file or instance.");
                  // In an interactive run the first cross-query hit shows a warning and abandons
                  // the whole export, even if earlier items were fine. In batch mode, or once a
                  // warning has been shown, it throws instead.
                  if (!Global.BatchMode && !alreadyDisplayedMessage)
                  {
                    ConfirmationForm.Show(SystemIcons.Warning, message);
                    alreadyDisplayedMessage = true;
                    return;
                  }
                  else
                    throw new Exception(message);
                }

                // The result's SQL becomes a new QueryTrl on the same connection and default
                // schema, so the engine reruns the query rather than reading the rows already
                // fetched.
                exportSources.Add(GetQueryObject(commandResult));
                exportSourceColumnOrder.Add(columnOrder);
                break;

              // The fallback order is SQL, then the grid's FastTable, then the result's table.
              // Unlike the Query case there is no cross-query check. An item with none of the
              // three is dropped silently.
              case ExportSourceType.QueryPreferred:
                // Check to see if the CommandResult contains a valid SQL to use for the export...
                if (commandResult != null && commandResult.Command != null)
                {
                  exportSources.Add(GetQueryObject(commandResult));
                  exportSourceColumnOrder.Add(columnOrder);
                }
                else
                {
                  // ...otherwise, check for the grid's table
                  if (fastTable != null)
                  {
                    exportSources.Add(fastTable);
                    exportSourceColumnOrder.Add(columnOrder);
                  }
                  else
                  {
                    // ...finally use the commandResult's table, if that doesn't exist...skip the entry.
                    if (commandResult != null && commandResult.Result != null)
                    {
                      exportSources.Add(commandResult.Result);
                      exportSourceColumnOrder.Add(columnOrder);
                    }
                  }
                }
                break;

              // Only tables count here: the grid's FastTable first, then the result's table. An
              // item that has only SQL is skipped, which is why the transposed exports, which use
              // this type, never export a query.
              case ExportSourceType.Table:
                // Check to see if the CommandResult contains a valid table to use for the export...
                if (fastTable != null)
                {
                  exportSources.Add(fastTable);
                  exportSourceColumnOrder.Add(columnOrder);
                }
                else if (commandResult != null && commandResult.Result != null)
                {
                  exportSources.Add(commandResult.Result);
                  exportSourceColumnOrder.Add(columnOrder);
                }
                break;

              // The same table order as Table, with the result's SQL as a last fallback. Example:
              // a result with no fetched table but with Command "select ..." is exported as a
              // QueryTrl built from that SQL.
              case ExportSourceType.TablePreferred:
                // Check to see if the CommandResult contains a valid table to use for the export...
                if (fastTable != null)
                {
                  exportSources.Add(fastTable);
                  exportSourceColumnOrder.Add(columnOrder);
                }
                else if (commandResult != null && commandResult.Result != null)
                {
                  exportSources.Add(commandResult.Result);
                  exportSourceColumnOrder.Add(columnOrder);
                }
                else if (commandResult != null && commandResult.Command != null)
                {
                  exportSources.Add(GetQueryObject(commandResult));
                  exportSourceColumnOrder.Add(columnOrder);
                }
                break;
            }
          }
        }

        if (exportSources.Count > 0)
        {
          // The two lists become arrays of equal length, which the engine pairs by index.
          ExportEngine exportEngine = new ExportEngine(doc.InnerXml, exportSources.ToArray(), exportSourceColumnOrder.ToArray());
          // The handler is attached before the export begins, so a completion raised during the
          // Begin call is not missed.
          if (postHandle != null)
              exportEngine.OnTablesDone += postHandle;
          // The report flag takes precedence: a report export that is also marked as automation
          // still starts as SendToReport.
          if (forAnalystReport)
            exportEngine.BeginExportNotInThread(EntryPointType.SendToReport);
          else if (usedByCleansingAutomation || usedByDecisionPoint)
              exportEngine.BeginExportNotInThread(EntryPointType.Automation);
          else
            exportEngine.BeginExport(EntryPointType.OneClickAction);
        }
        else
        {
          // The decision-point flag is not part of this test. An interactive decision-point export
          // that finds no usable source shows a dialog instead of throwing.
          if (!Global.BatchMode && !usedByCleansingAutomation)
            ConfirmationForm.Show(Global.GetString(typeof(OneClickActions), "Export did not find any result sets to process to this type of export"));
          else
            throw new Exception("Export did not find any result sets to process to this type of export");
        }
      }
      else
      {
        // Don't give error, if the message has already been displayed once in this export call.
        if (Global.BatchMode || usedByCleansingAutomation)
          throw new Exception("Export did not find any result sets to process");
        else if (!alreadyDisplayedMessage)
          ConfirmationForm.Show(Global.GetString(typeof(OneClickActions), "Export did not find any result sets to process"));
      }
    }

    /// <summary>
    /// Builds a query TRL from the result's default schema, SQL text and connection; the XML is
    /// left untouched.
    /// </summary>
    private static ITrl GetQueryObject(CommandResult cmdResult)
    {
        // Create the query trl and append it to the queries node.
      QueryTrl queryTrl = new QueryTrl(cmdResult.DefaultSchema, cmdResult.Command, cmdResult.Connection);
      return queryTrl;
    }

    /// <summary>
    /// Writes the result into the template's Queries node: a ConnectionTypeTrl attribute taken from
    /// the connection's type TRL location, plus one Query element holding the SQL. A second call
    /// appends another Query element but replaces the attribute.
    /// </summary>
    private static void AppendQueryNode(XmlDocument doc, CommandResult cmdResult)
    {
        XmlNode queryNode = doc.SelectSingleNode("//Queries");
        queryNode.Attributes.Append(doc.CreateAttribute("ConnectionTypeTrl")).Value = cmdResult.Connection.TypeTrl.Location;

        // Create the query trl and append it to the queries node.
        XmlNode xmlNode = queryNode.AppendChild(doc.CreateElement("Query"));
        // A CDATA section keeps characters such as < and & in the SQL as written, without entity
        // escaping.
        xmlNode.AppendChild(doc.CreateCDataSection(cmdResult.Command));
        xmlNode.Attributes.Append(doc.CreateAttribute("DefaultSchema")).Value = cmdResult.DefaultSchema;
    }

    /// <summary>
    /// Fills FileConfiguration for a format: it writes the format type, builds a time-stamped
    /// default name and extension, and asks for or derives a directory. For open-workbook formats
    /// it also sets the insert mode. It returns false only when the node is missing or the user
    /// cancels the save dialog.
    /// </summary>
    private static bool PrepareFileConfiguration(XmlDocument doc, FileFormatType fileFormatType)
    {
      XmlNode fileConfigurationNode = doc.SelectSingleNode("//FileConfiguration");
      if (fileConfigurationNode == null)
        return false;

      // Each attribute is updated only if the template already has it; missing attributes are not
      // created.
      XmlNode fileFormatTypeAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileFormatType");
      if (fileFormatTypeAttribute != null)
        fileFormatTypeAttribute.Value = fileFormatType.ToString();

      XmlNode fileDirectoryAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileDirectory");
      XmlNode fileNameAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileName");
      XmlNode fileExtensionAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileExtension");

      // Set default file name and extension
      if (fileNameAttribute != null && fileExtensionAttribute != null)
      {
        // Stays empty for the Excel instance formats, so for them the file name attribute is
        // cleared.
        StringBuilder defaultFileName = new StringBuilder();

        switch (fileFormatType)
        {
          case FileFormatType.HtmlTable:
            // The "s" pattern puts colons between the time parts, and colons are among
            // Path.GetInvalidFileNameChars on Windows, so they become underscores further down.
            defaultFileName.Append(Global.GetString(typeof(OneClickActions), "HtmlFile_{0}", DateTime.Now.ToString("s")));
            fileExtensionAttribute.Value = "html";
            break;

          case FileFormatType.CommaSeperatedValues:
            defaultFileName.Append(Global.GetString(typeof(OneClickActions), "CSVFile_{0}", DateTime.Now.ToString("s")));
            fileExtensionAttribute.Value = "csv";
            break;

          case FileFormatType.ExcelFile:
          case FileFormatType.ExcelFile2007:
            defaultFileName.Append(Global.GetString(typeof(OneClickActions), "ExcelFile_{0}", DateTime.Now.ToString("s")));
            // A major version of 12 or above gives "xlsx"; below that, for example 11, gives
            // "xls".
            Version version = ExcelExportUserControl.ExcelVersionFromRegistry();
            if (version.Major >= 12)
              fileExtensionAttribute.Value = "xlsx";
            else
              fileExtensionAttribute.Value = "xls";
            break;

          case FileFormatType.ExcelInstance:
          case FileFormatType.ExcelInstanceActive:
          case FileFormatType.ExcelInstancePivot:
          case FileFormatType.ExcelInstancePivotActive:
          case FileFormatType.ExcelInstanceQuery:
          case FileFormatType.ExcelInstanceQueryActive:
          case FileFormatType.ExcelInstanceQueryPivot:
          case FileFormatType.ExcelInstanceQueryPivotActive:
          case FileFormatType.ExcelInstanceActiveNewSheet:
          case FileFormatType.ExcelInstanceColumnChart:
          case FileFormatType.ExcelInstancePieChart:
            // Just do export and don't show Save As dialog
            fileDirectoryAttribute = null;
            break;
            
          default:
            // Any format not listed, including values this class never passes, is named as a query
            // file with the "sql" extension.
            defaultFileName.Append(Global.GetString(typeof(OneClickActions), "QueryFile_{0}", DateTime.Now.ToString("s")));
            fileExtensionAttribute.Value = "sql";
            break;
        }

        // Strip invalid path chars out
        foreach (char invalidChar in Path.GetInvalidFileNameChars())
          defaultFileName.Replace(invalidChar, '_');

        // Every invalid file-name character has been replaced with '_' by this point, so the
        // default name can be used safely as the dialog's starting name.
        fileNameAttribute.Value = defaultFileName.ToString();
      }

      // Get Save File Name
      if (fileDirectoryAttribute != null)
      {
        // Check to see if the settings want to display save dialog
        if (Global.Settings.OneClickShowSaveDialog)
        {
          // Runs only when the settings ask for a dialog; otherwise the directory comes from
          // settings with no user interaction.
          SaveFileDialog ofd = new SaveFileDialog();

          /* set up initial directory - combine this with default file name */
          ofd.InitialDirectory = Global.Settings.OneClickDefaultDir;

          //if the network folder setting has a value override the last save folder selected
          if (Global.Settings.OneClickUseNetworkShare)
            ofd.InitialDirectory = Global.Settings.NetworkShareRoot;

          // The default extension is the one chosen above, so a name typed without an extension
          // still gets it.
          ofd.DefaultExt = fileExtensionAttribute.Value;
          ofd.FileName = fileNameAttribute.Value;
          ofd.Title = Global.GetString(typeof(OneClickActions), "One Click Export");
          // For ExcelFile with xlsx this gives "ExcelFile (*.xlsx)|*.xlsx|All files (*.*)|*.*",
          // which is one filter for the format and one for all files.
          ofd.Filter = Global.GetString(typeof(OneClickActions), "{0} (*.{1})|*.{1}|All files (*.*)|*.*", fileFormatType.ToString(), fileExtensionAttribute.Value);

          // Shown as a modal dialog owned by the main form; the export waits here until the user
          // answers.
          DialogResult dialogResult = ofd.ShowDialog(Global.MainForm);
          // Windows gives the focus back to the main window's active control as the dialog closes, Mono
          // does not: the export's sources are found by that focus.
          Control focused = Global.MainForm;
          // Follows ActiveControl from container to container down to the innermost active
          // control, and focuses it before the focus search runs.
          while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
            focused = ((ContainerControl)focused).ActiveControl;
          focused.Focus();
          // Refocusing happens first, so focus is restored even when the user cancels. On cancel,
          // the partly edited document is dropped because callers return on false.
          if (dialogResult == DialogResult.Cancel)
            return false;

          // SaveFileDialog prompts before overwriting by default, so the file removed here is one
          // the user already agreed to replace.
          if (File.Exists(ofd.FileName))
            File.Delete(ofd.FileName);

          // For "dir\report.xlsx" this gives the directory "dir\", the extension "xlsx" with its
          // dot removed below, and the name "report".
          fileDirectoryAttribute.Value = Path.GetDirectoryName(ofd.FileName) + "\\";
          fileExtensionAttribute.Value = Path.GetExtension(ofd.FileName);
          // A chosen name with no extension gives an empty string, and Substring(1) would throw on
          // it, so the dot is stripped only when an extension exists.
          if (!string.IsNullOrEmpty(fileExtensionAttribute.Value))
            fileExtensionAttribute.Value = fileExtensionAttribute.Value.Substring(1);
          fileNameAttribute.Value = Path.GetFileNameWithoutExtension(ofd.FileName);
        }
        else
        {
          // The network share setting, when on, replaces the default directory, and a backslash is
          // then appended to whichever one was chosen.
          fileDirectoryAttribute.Value = Global.Settings.OneClickDefaultDir;

          // If the network folder setting has a value override the default one click save path
          if (Global.Settings.OneClickUseNetworkShare)
            fileDirectoryAttribute.Value = Global.Settings.NetworkShareRoot;

          fileDirectoryAttribute.Value += "\\";
          fileExtensionAttribute.Value = fileExtensionAttribute.Value;
        }
      }

      // Open-workbook formats write into the running Excel instance; for them, ExcelUseOpen and
      // the insert position are set when those attributes exist.
      switch (fileFormatType)
      {
        case FileFormatType.ExcelInstanceActive:
        case FileFormatType.ExcelInstanceQueryActive:
        case FileFormatType.ExcelInstancePivotActive:
        case FileFormatType.ExcelInstanceQueryPivotActive:
        case FileFormatType.ExcelInstanceActiveNewSheet:
        case FileFormatType.ExcelInstanceColumnChart:
        case FileFormatType.ExcelInstancePieChart:
          XmlNode excelUseOpenAttribute = fileConfigurationNode.Attributes.GetNamedItem("ExcelUseOpen");
          XmlNode excelAtTypeAttribute = fileConfigurationNode.Attributes.GetNamedItem("ExcelAtType");

          // Externally instantiated Excel, activate a worksheet
          if (excelUseOpenAttribute != null)
            excelUseOpenAttribute.Value = true.ToString();

          // Set the insert mode - worksheet insert it a new worksheet to insert into
          if (excelAtTypeAttribute != null)
          {
            // Only the new-sheet format inserts into a new worksheet; the other formats in this
            // group, the charts included, insert at the active cell.
            if (fileFormatType.Equals(FileFormatType.ExcelInstanceActiveNewSheet))
              excelAtTypeAttribute.Value = ExcelAtType.NewWorksheet.ToString();
            else
              excelAtTypeAttribute.Value = ExcelAtType.ActiveCell.ToString();
          }
          break;
      }

      return true;
    }

    /// <summary>
    /// Fills FileConfiguration from a path supplied by the caller, without any dialog or default
    /// name. Only FileFormatType is written when fileName is null or empty.
    /// </summary>
    private static void PrepareFileConfiguration(XmlDocument doc, string fileName, FileFormatType fileFormatType)
    {
      XmlNode fileConfigurationNode = doc.SelectSingleNode("//FileConfiguration");
      if (fileConfigurationNode == null)
        return;

      XmlNode fileFormatTypeAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileFormatType");
      if (fileFormatTypeAttribute != null)
        fileFormatTypeAttribute.Value = fileFormatType.ToString();

      XmlNode fileDirectoryAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileDirectory");
      XmlNode fileNameAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileName");
      XmlNode fileExtensionAttribute = fileConfigurationNode.Attributes.GetNamedItem("FileExtension");

      // Get Save File Name
      if (string.IsNullOrEmpty(fileName))
        return;

      string directory = Path.GetDirectoryName(fileName);
      // Remove(0, 1) drops the leading dot: "dir\out.xlsx" gives "xlsx", with "dir\" as the
      // directory and "out" as the name.
      string extension = Path.GetExtension(fileName).Remove(0, 1);
      string filename = Path.GetFileNameWithoutExtension(fileName);

      fileDirectoryAttribute.Value = directory + "\\";
      fileExtensionAttribute.Value = extension;
      fileNameAttribute.Value = filename;
    }

    /// <summary>
    /// Only the listed Excel instance formats need the interop assembly; file formats and
    /// ExcelInstanceActiveNewSheet return true without loading anything. A failed load shows an
    /// information dialog with a download link and returns false, so the caller skips the export.
    /// </summary>
    private static bool CheckPIA(FileFormatType fileFormatType)
    {
      switch (fileFormatType)
      {
        case FileFormatType.ExcelInstance:
        case FileFormatType.ExcelInstanceActive:
        case FileFormatType.ExcelInstancePivot:
        case FileFormatType.ExcelInstancePivotActive:
        case FileFormatType.ExcelInstanceQuery:
        case FileFormatType.ExcelInstanceQueryActive:
        case FileFormatType.ExcelInstanceQueryPivot:
        case FileFormatType.ExcelInstanceQueryPivotActive:
        case FileFormatType.ExcelInstanceColumnChart:
        case FileFormatType.ExcelInstancePieChart:
          if (!CanLoadExcelPIA())
          {
            // Built only for the dialog, and handed to ConfirmationForm as extra content under the
            // message.
            LinkLabel activationChangedLink = new LinkLabel();

            //Set basic look and behavior of LinkLabel                                                                                                     
            activationChangedLink.DisabledLinkColor = Color.Silver;
            activationChangedLink.VisitedLinkColor = Color.Blue;
            activationChangedLink.LinkColor = Color.Navy;
            activationChangedLink.TabIndex = 0;
            activationChangedLink.TabStop = true;
            // Makes the first 20 characters of the label text the clickable link.
            activationChangedLink.LinkArea = new LinkArea(0, 20);
            // Marking the link visited makes it draw in VisitedLinkColor rather than LinkColor.
            activationChangedLink.Links[0].Visited = true;
            activationChangedLink.Height = 26;
            activationChangedLink.Width = 260;
            activationChangedLink.BackColor = Color.Transparent;
            activationChangedLink.Text = Global.GetString(typeof(OneClickActions), "Microsoft Downloads");

            //Add event handler for LinkClicked event                                                                                                      
            activationChangedLink.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);

            //Set link to go to
            activationChangedLink.Links[0].LinkData = ToadResolver.ResolveLink("exportdownload");

            // GenericInformationExceptions identifies this confirmation to ConfirmationForm, and
            // the dialog has a single OK button.
            ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(OneClickActions), "Export Wizard"), Global.GetString(typeof(OneClickActions), "To export data to Excel you will need to install an additional Microsoft file.\r\n\r\nPlease download the Primary Interop Assemblies for your version of Excel from Microsoft using the link below."), null, activationChangedLink);

            return false;
          }
          break;
      }
      return true;
    }

    //***********************************                                                                                                                  
    // Handles clicks for downloads and events labels on ConfirmationForm                                                                                  
    //***********************************                                                                                                                
    private static void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Link data that is not a string is ignored.
      string linkData = e.Link.LinkData as string;
      if (linkData != null) 
        try
        {
          // Any failure to start the link is swallowed, so a click that cannot open anything does
          // nothing visible.
          Process.Start(linkData);
        }
        catch {}
    }

    /// <summary>
    /// Tries three interop assembly identities in turn and reports whether any of them loaded into
    /// the current AppDomain; each load failure is swallowed.
    /// </summary>
    private static bool CanLoadExcelPIA()
    {
      Assembly excelPIAAssembly = null;

      try
      {
        excelPIAAssembly = AppDomain.CurrentDomain.Load(@"Microsoft.Office.Interop.Excel, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c");
      }
      catch { }

      try
      {
        // Runs even if the first load worked. Success here overwrites the earlier result and
        // failure leaves it, so a loaded first assembly still counts.
        excelPIAAssembly = AppDomain.CurrentDomain.Load(@"Microsoft.Office.Interop.Excel, Version=11.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c");
      }
      catch { }

      try
      {
        // Tried only when both earlier loads failed; it uses a different public key token from the
        // other two.
        if (excelPIAAssembly == null)
          excelPIAAssembly = AppDomain.CurrentDomain.Load(@"Microsoft.Office.Interop.Excel, Version=10.0.4504.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
      }
      catch { }

      try
      {
        // True when at least one of the three loads returned an assembly.
        return (excelPIAAssembly != null);
      }
      finally
      {
        excelPIAAssembly = null;
      }
    }

    /// <summary>
    /// Finds the data behind the user's current focus. It checks the active document's type, the
    /// data browsing and data cleansing action documents, and an Object Details tool window. It
    /// then turns the editor, query builder or grid it found into source items. It returns null
    /// only for a refused master-detail document and may return an empty array.
    /// </summary>
    private static SourceItem[] FindExportSourceItems(ExportSourceType sourceType)
    {
      List<SourceItem> items = new List<SourceItem>();

      ToadGridControl toadGridControl = null;
      ScriptResultsGridControl scriptResultsGridControl = null;
      EditorForm editorForm = null;
      bool isMultipleResultSets = false;
      QueryBuilder.QueryBuilder queryBuilder = null;

        // first, check for data browser child grid window focus
      if (Global.MainForm != null && Global.MainForm.ActiveDocument != null && Global.MainForm.ActiveDocument.ContainsFocus)
      {
        // Only one branch of this chain runs, chosen by the active document's concrete type.
        if (Global.MainForm != null && Global.MainForm.ActiveDocument is EditorForm)
        {
          editorForm = (EditorForm)Global.MainForm.ActiveDocument;
        }
        else if (Global.MainForm != null && Global.MainForm.ActiveDocument is DatabaseBrowserForm)
        {
          // In a database browser, only the default object viewer's controls are searched for the
          // focused grid.
          Control child = ((DatabaseBrowserForm)Global.MainForm.ActiveDocument).ObjectPalette.DefaultObjectViewer;
          FindChildFocusedGrid(ref toadGridControl, ref scriptResultsGridControl, ref editorForm, child);
        }
        else if (Global.MainForm != null && Global.MainForm.ActiveDocument is ObjectViewerForm)
        {
          Control child = (Control)Global.MainForm.ActiveDocument;
          FindChildFocusedGrid(ref toadGridControl, ref scriptResultsGridControl, ref editorForm, child);
        }
        else if (Global.MainForm != null && Global.MainForm.ActiveDocument is QueryBuilder.QueryBuilder)
        {
          queryBuilder = (QueryBuilder.QueryBuilder)Global.MainForm.ActiveDocument;
        }
        else if (Global.MainForm != null && Global.MainForm.ActiveDocument is MasterDetailForm)
        {
          // The refusal shows its own warning and sets alreadyDisplayedMessage. The null return
          // then leads StartExportEngineInternal to its no-source branch without showing a second
          // message.
          if (!supportMaster)
          {
              string message = Global.GetString(typeof(OneClickActions), "The result set of this master detail can not use this type of export. Please choose Export to Excel file or instance.");
              ConfirmationForm.Show(SystemIcons.Warning, message);
              alreadyDisplayedMessage = true;
              return null;
          }

              
          MasterDetailForm currentMD = (MasterDetailForm)Global.MainForm.ActiveDocument;
          // The master-detail form supplies the data to save, wrapped with its grid's connection
          // and adapter as one CommandResult. The search still continues below, so a focused
          // Object Details grid could add more items later.
          FastSet fastSetOut = currentMD.GetFastSetToSave();
          if (currentMD != null)
          {
            CommandResult cmdResult = new CommandResult(currentMD.GridControl.Connection, currentMD.GridControl.Adapter, fastSetOut);
            items.Add(new SourceItem(cmdResult));
          }
        }
        // The data browsing document type is looked up through its registered action. GetType()
        // must equal that type exactly, so a subclass does not match.
        ActionEntry dataBrowsingEntry = ActionManager.GetActionByName("DataCleansing.DataBrowsing");
        Type dbaType = null;
        if (dataBrowsingEntry != null)
          dbaType = dataBrowsingEntry.Invoker.ActionType;
        if (dataBrowsingEntry != null && Global.MainForm != null && Global.MainForm.ActiveDocument != null && Global.MainForm.ActiveDocument.GetType() == dbaType && Global.MainForm.ActiveDocument.ContainsFocus)
        {
          // Table-type exports search the document for a focused grid. Every other type calls its
          // public GetQuickExportTrl through reflection and returns that single query at once.
          if(sourceType == ExportSourceType.Table || sourceType == ExportSourceType.TablePreferred)
          {
            Control child = Global.MainForm.ActiveDocument;
            FindChildFocusedGrid(ref toadGridControl, ref scriptResultsGridControl, ref editorForm, child);
          }
          else
          {
             MethodInfo methodInfo = dbaType.GetMethod("GetQuickExportTrl");
             QueryTrl queryTrl = (QueryTrl)methodInfo.Invoke(Global.MainForm.ActiveDocument, null);
             return new SourceItem[] { new SourceItem(queryTrl) };
          }
        }
      // Same handling as data browsing, for the data cleansing document type.
      ActionEntry dataCleansingEntry = ActionManager.GetActionByName("DataCleansing.DataCleansing");
      Type dcType = null;
      if(dataCleansingEntry != null)
        dcType = dataCleansingEntry.Invoker.ActionType;
      if (dataCleansingEntry != null && Global.MainForm != null && Global.MainForm.ActiveDocument != null && Global.MainForm.ActiveDocument.GetType() == dcType && Global.MainForm.ActiveDocument.ContainsFocus)
      {
        if (sourceType == ExportSourceType.Table || sourceType == ExportSourceType.TablePreferred)
        {
          Control child = Global.MainForm.ActiveDocument;
          FindChildFocusedGrid(ref toadGridControl, ref scriptResultsGridControl, ref editorForm, child);
        }
        else
        {
          MethodInfo methodInfo = dcType.GetMethod("GetQuickExportTrl");
          QueryTrl queryTrl = (QueryTrl)methodInfo.Invoke(Global.MainForm.ActiveDocument, null);
          return new SourceItem[] { new SourceItem(queryTrl) };
        }
      }
    }

        // The Object Details check runs even after earlier checks, and it only replaces the grid
        // references when it finds a focused grid.
        ObjectDetailsControl toadObjectDetailsControl;

        // Second, check for ObjectDetails grid window focus
        if (Global.MainForm.ActiveControl is ToolWindow && Global.MainForm.ActiveControl.Controls.Count == 1)
      {
        // A tool window whose single child is not an ObjectDetailsControl gives null here and is
        // skipped.
        toadObjectDetailsControl = Global.MainForm.ActiveControl.Controls[0] as ObjectDetailsControl;

        if (toadObjectDetailsControl != null && toadObjectDetailsControl.ContainsFocus)
        {
          FindChildFocusedGrid(ref toadGridControl, ref scriptResultsGridControl, ref editorForm, toadObjectDetailsControl);
        }
      }

      // Object Details grid (toad grid) may not have focus, even if it's the one you want...so must do next logic

      // Third, we may have an SQL Editor we're looking at.  Look for SQLResults
      if (editorForm != null)
      {
        if (isMultipleResultSets == true)
        {
          ScriptResultsGridControl[] sgc = GetMultipleResultSets(editorForm.ScriptResultControl);

          foreach (ScriptResultsGridControl ir in sgc)
            items.AddRange(ir.GetExportSourceItems(sourceType, isMultipleResultSets));

          if (items != null)
            return items.ToArray();
        }
        else
        {
          // With embedded results the grid is taken from the editor's own result tabs. Otherwise
          // it may come from the separate script results tool window.
          ScriptResultsGridControl scriptResultsGridControlChild = GetScriptResultsGridControl(editorForm.ScriptResultControl, editorForm.ShowEmbeddedScriptResults);
          if (scriptResultsGridControlChild != null)
            return scriptResultsGridControlChild.GetExportSourceItems(sourceType, isMultipleResultSets);
        }
      }
      // third, we may have a query builder we're looking at.  Look for SQLResults
      else if (queryBuilder != null)
      {
        if (isMultipleResultSets == true)
        {
          ScriptResultsGridControl[] sgc = GetMultipleResultSets(queryBuilder.ScriptResultsControl);

          foreach (ScriptResultsGridControl ir in sgc)
            items.AddRange(ir.GetExportSourceItems(sourceType, isMultipleResultSets));

          if (items != null)
            return items.ToArray();
        }
        else
        {
          // Passing true keeps the query builder from falling back to the shared script results
          // tool window.
          ScriptResultsGridControl queryBuilderResultsGridControl = GetScriptResultsGridControl(queryBuilder.ScriptResultsControl, true);
          if (queryBuilderResultsGridControl != null)
            return queryBuilderResultsGridControl.GetExportSourceItems(sourceType, isMultipleResultSets);
        }
      }
      else
      {
        if (scriptResultsGridControl != null)
        {
          // A focused script results grid builds its own source items, and they are returned
          // directly.
          return scriptResultsGridControl.GetExportSourceItems(sourceType, false);
        }
        else if (toadGridControl != null)
        {
          // The grid's Tag holds its CommandResult, when it has one; any other tag gives null.
          CommandResult cmdResult = toadGridControl.Tag as CommandResult;
          QueryTrl queryTrl = null;
          FastTable dataSourceTable = toadGridControl.DataSource as FastTable;

          // Pick the appropriate export source based on the sourceType given by the caller
          switch (sourceType)
          {
            // Exports the grid's CommandResult when it has SQL text. Otherwise the grid supplies
            // an export query, which is added after the switch.
            case ExportSourceType.Query:
              // Check to see if the grid has a command result with a SQL query...
              if (cmdResult != null && !string.IsNullOrEmpty(cmdResult.Command))
              {
                items.Add(new SourceItem(cmdResult));
              }
              else
              {
                // ...otherwise use the grid's select sql as the source of the export
                queryTrl = toadGridControl.GetExportQuery();
              }
              break;

            // Prefers the result's SQL. Otherwise the grid's table is used, but only when
            // GetTableForExport succeeds and gives no query; a query it gives is added after the
            // switch.
            case ExportSourceType.QueryPreferred:
              // Check to see if the grid has a command result with a SQL query...
              if (cmdResult != null && !string.IsNullOrEmpty(cmdResult.Command))
              {
                items.Add(new SourceItem(cmdResult));
              }
              else
              {
                // ...otherwise grid has no command result with SQL, so check the grid...
                if (toadGridControl.GetTableForExport(ref dataSourceTable, out queryTrl) && queryTrl == null)
                {
                  // create grid source item 

                  items.Add(new SourceItem(dataSourceTable, toadGridControl));
                }
              }
              break;

            // Table and TablePreferred are handled the same way here: the grid's table is used
            // only when GetTableForExport reports success.
            case ExportSourceType.Table:
              // Check to see if the grid has a table to use for the export.
              if (toadGridControl.GetTableForExport(ref dataSourceTable))
              {
                items.Add(new SourceItem(dataSourceTable, toadGridControl));
              }
              break;

            case ExportSourceType.TablePreferred:
              // Check to see if the grid has a table to use for the export.
              if (toadGridControl.GetTableForExport(ref dataSourceTable))
              {
                items.Add(new SourceItem(dataSourceTable, toadGridControl));
              }
              break;
          }

          // A query found by either Query branch is added together with the grid it came from.
          if (queryTrl != null)
          {
            items.Add(new SourceItem(queryTrl, toadGridControl));
          }
        }
      }
      // May be empty, for example when nothing on the main form holds focus.
      return items.ToArray();
    }

    /// <summary>
    /// Marks the columns of the selected result grid's FastTable so that only visible grid columns
    /// export: every "Exclude" mark is cleared, then each column hidden in the grid view is marked
    /// again. Columns are matched by grid caption against table column name.
    /// </summary>
    private static void ExcludeHiddenColumns(ScriptResultsControl scriptResultsControl, bool embedded)
    {
      ScriptResultsGridControl scriptResultsGridControl = GetScriptResultsGridControl(scriptResultsControl, embedded);
      if (scriptResultsGridControl != null)
      {
        FastTable dataSourceTable = scriptResultsGridControl.GridControl.DataSource as FastTable;
        if (dataSourceTable != null)
        {
          FastColumnCollection dataSourceColumns = dataSourceTable.Columns;
          foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn in scriptResultsGridControl.GridControl.GridView.Columns)
          {
            // Reset any column that was set to "Exclude"
            if (dataSourceColumns[dataSourceColumns.IndexOf(gridColumn.Caption)].ExtendedProperties.Contains("Exclude"))
            {
              // Clearing first keeps a column that was hidden in an earlier export, and is shown
              // now, from staying excluded.
              dataSourceColumns[dataSourceColumns.IndexOf(gridColumn.Caption)].ExtendedProperties.Remove("Exclude");
            }

            // Exclude any column not visible
            if (gridColumn.VisibleIndex == -1 && dataSourceColumns.Contains(gridColumn.Caption))
            {
              // VisibleIndex -1 is how the grid view marks a hidden column.
              dataSourceColumns[dataSourceColumns.IndexOf(gridColumn.Caption)].ExtendedProperties["Exclude"] = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the grid on the selected result-set page, or null. The editor's own tabs are used
    /// when their selected tab hosts the result-set tab control; otherwise, unless embedded, the
    /// separate script results tool window is used.
    /// </summary>
    private static ScriptResultsGridControl GetScriptResultsGridControl(ScriptResultsControl scriptResultsControl, bool embedded)
    {
      ScriptResultsGridControl scriptResultsGridControl = null;

      // The selected inner tab must contain the result-set tab control; any other selected tab
      // sends the search to the fallback.
      if (scriptResultsControl != null && scriptResultsControl.InnerTabControl.SelectedTab != null && scriptResultsControl.InnerTabControl.SelectedTab.Controls.Contains(scriptResultsControl.ResultSetTabControl))
      {
        if (scriptResultsControl != null && scriptResultsControl.ResultSetTabControl.SelectedTabPage != null && scriptResultsControl.ResultSetTabControl.SelectedTabPage.Controls.Count > 0)
          scriptResultsGridControl = scriptResultsControl.ResultSetTabControl.SelectedTabPage.Controls[0] as ScriptResultsGridControl;
      }
      else
      {
        // GetToolWin is asked for an existing ScriptResultsControl tool window. A window that is
        // not one, or no window at all, leaves the result null.
        if (!embedded)
        {
          scriptResultsControl =
            Global.MainForm.GetToolWin(typeof(ScriptResultsControl), false) as ScriptResultsControl;

          if (scriptResultsControl != null && scriptResultsControl.ResultSetTabControl.SelectedTabPage != null && scriptResultsControl.ResultSetTabControl.SelectedTabPage.Controls.Count > 0)
            scriptResultsGridControl =
              scriptResultsControl.ResultSetTabControl.SelectedTabPage.Controls[0] as ScriptResultsGridControl;
        }
      }
      return scriptResultsGridControl;
    }

    /// <summary>
    /// Collects the first control of every result-set page. A page whose first control is not a
    /// ScriptResultsGridControl contributes a null entry.
    /// </summary>
    private static ScriptResultsGridControl[] GetMultipleResultSets(ScriptResultsControl scriptResultsControl)
    {
      List<ScriptResultsGridControl> scriptResultsGridControls = new List<ScriptResultsGridControl>();

      if (scriptResultsControl != null && scriptResultsControl.InnerTabControl.SelectedTab.Controls.Contains(scriptResultsControl.ResultSetTabControl))
      {
        if (scriptResultsControl != null && scriptResultsControl.ResultSetTabControl.SelectedTabPage.Controls.Count > 0)
        {
          // The loop covers every page, not just the selected one; only the selected page is
          // checked for having controls.
          for (int index = 0; index <= scriptResultsControl.ResultSetTabControl.TabPages.Count - 1; index++)
            scriptResultsGridControls.Add(scriptResultsControl.ResultSetTabControl.TabPages[index].Controls[0] as ScriptResultsGridControl);
        }
      }

      return scriptResultsGridControls.ToArray();
    }

    /// <summary>
    /// Walks down the focus path from parentControl and records the first control on that path that
    /// is a ScriptResultsGridControl, ToadGridControl or EditorForm. The matching control is stored
    /// in its ref argument, and the return value tells whether one was found.
    /// </summary>
    private static bool FindChildFocusedGrid(ref ToadGridControl toadGridControl, ref ScriptResultsGridControl scriptResultsGridControl, ref EditorForm editorForm, Control parentControl)
    {
      Control parent = parentControl;

        // An unfocused or null parent returns false and leaves every ref argument untouched.
        if (parent == null || !parent.ContainsFocus)
        return false;

      bool result = false;

      foreach (Control child in parent.Controls)
      {
        // Only the child holding focus is followed, so at most one branch of the tree is searched
        // at each level.
        if (child.ContainsFocus)
        {
          // The type test is applied to the parent, and only once a child holds focus. A matching
          // control that is itself the focused control, with no focused child, is not picked.
          if (parent is ScriptResultsGridControl)
          {
            scriptResultsGridControl = (ScriptResultsGridControl)parent;
            result = true;
            break;
          }
          else if (parent is ToadGridControl)
          {
            toadGridControl = (ToadGridControl)parent;
            result = true;
            break;
          }
          else if (parent is EditorForm)
          {
            editorForm = (EditorForm)parent;
            result = true;
            break;
          }
          else
          {
            // Recurses into the focused child and stops at the first match. Without a match the
            // loop moves on, though only one child normally contains focus.
            result = FindChildFocusedGrid(ref toadGridControl, ref scriptResultsGridControl, ref editorForm, child);
            if (result)
              break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Refreshes the state of a one-click toolbar item during idle processing; bar items of other
    /// types are ignored.
    /// </summary>
    public static void UpdateIdle(BarItem item)
    {
        ActionOneClickItem actionItem = item as ActionOneClickItem;
        if (actionItem != null)
        {
            // False when there is no main form or no active document.
            actionItem.IsMasterDetail = Toad.Util.Global.MainForm != null && Toad.Util.Global.MainForm.ActiveDocument is MasterDetailForm;
            // True only when the active document's connection reports the type string "Cloud
            // Database". Each step is null-checked, so no main form, document or connection gives
            // false.
            actionItem.IsCloudConnection = Toad.Util.Global.MainForm != null
                && Toad.Util.Global.MainForm.ActiveDocument != null
                && Toad.Util.Global.MainForm.ActiveDocument.Connection != null
                && Toad.Util.Global.MainForm.ActiveDocument.Connection.Type == "Cloud Database";
        } 
    }
  }
}
