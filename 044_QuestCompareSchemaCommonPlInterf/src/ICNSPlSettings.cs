using System;
using System.Collections;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Interface for the project settings for a single DB type
    /// it works with indexes
    /// Indexes members have contants that are specific to DB server type
    /// </summary>
    public interface ICNSPlSettings : ICloneable
    {
        /// <summary>
        /// method that set given option to the given specific value
        /// </summary>
        /// <param name="OptionIdx">option index</param>
        /// <param name="Value">value of the option</param>
        void SetOption(PlOptionIdx OptionIdx, object Value);

        /// <summary>
        /// method that return current value of the option
        /// </summary>
        /// <param name="OptionIdx">option index</param>
        /// <returns>current value of the option</returns>
        object GetOption(PlOptionIdx OptionIdx);

        /// <summary>
        /// method that return current value of the boolean option
        /// </summary>
        /// <param name="OptionIdx">option index</param>
        /// <returns>current value of the boolean option</returns>
        bool GetBoolean(PlOptionIdx OptionIdx);

        /// <summary>
        /// return option names with the arguments of PlOptionIdx
        /// for specific DB server type
        /// </summary>
        /// <param name="dbIndex">enum db type</param>
        /// <returns>option names and corresponding enums</returns>
        SortedList GetOptionsIndexes(DBInd dbIndex);

        /// <summary>
        /// Check this before GetOption, because an index may not apply to the current server type.
        /// </summary>
        bool ContainsOption(PlOptionIdx OptionIdx);
        /// <summary>
        /// return type of the given option
        /// </summary>
        /// <param name="OptionIdx">option index</param>
        /// <returns>System.Type type of the option</returns>
        System.Type TypeOfOption(PlOptionIdx OptionIdx);
        /// <summary>
        /// method that convert string value on the name of option
        /// to PlOptionIdx
        /// </summary>
        /// <param name="sOptName">name of the option</param>
        /// <returns>enum PlOptionIdx</returns>
        PlOptionIdx ConvertToPlOptionIdx(string sOptName);

        /// <summary>
        /// Writes the options for the given server type to the logger that is passed in.
        /// </summary>
        void LogOptions(ILogger iLogger, DBInd dbIndex);
    }
}
