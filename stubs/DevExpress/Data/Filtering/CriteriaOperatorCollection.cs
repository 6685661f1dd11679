// Stand-in for DevExpress: the operands of a group, In or function criterion.
using System;
using System.Collections.Generic;

namespace DevExpress.Data.Filtering
{
    [Serializable]
    public class CriteriaOperatorCollection : List<CriteriaOperator>
    {
    }
}
