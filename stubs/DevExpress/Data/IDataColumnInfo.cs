// Stand-in for DevExpress: a column as an expression editor sees it: names, type, expression, the other columns.
using System;
using System.Collections.Generic;

namespace DevExpress.Data
{
    public interface IDataColumnInfo
    {
        string Caption { get; }
        List<IDataColumnInfo> Columns { get; }
        DataControllerBase Controller { get; }
        string FieldName { get; }
        Type FieldType { get; }
        string Name { get; }
        string UnboundExpression { get; }
    }
}
