/*
 * Holds four switches that choose which comparison outcomes are included: equal, different,
 * target-only and source-only. The type is marked Serializable and can be copied with Clone.
 */
using System;

namespace Quest.DataCompare.PL.DataCompareOptions
{
    [Serializable]
    public class CompareTypesOptions : ICloneable
    {
        bool m_equal;
        bool m_different;
        bool m_targetOnly;
        bool m_sourceOnly;

        /// <summary>
        /// All four categories start enabled, so a new instance filters nothing out.
        /// </summary>
        public CompareTypesOptions()
        {
            m_equal = true;
            m_different = true;
            m_targetOnly = true;
            m_sourceOnly = true;
        }

        public bool CompareEqual
        {
            get { return m_equal; }
            set { m_equal = value;}
        }

        public bool CompareDifferent
        {
            get { return m_different; }
            set { m_different = value;}
        }

        public bool CompareTargetOnly
        {
            get { return m_targetOnly; }
            set { m_targetOnly = value;}
        }

        public bool CompareSourceOnly
        {
            get { return m_sourceOnly; }
            set { m_sourceOnly = value;}
        }

        #region ICloneable Members

        /// <summary>
        /// The fields are plain bools copied through the properties, so changing the copy never
        /// affects the original.
        /// </summary>
        public object Clone()
        {
            CompareTypesOptions result = new CompareTypesOptions();

            result.CompareSourceOnly = this.CompareSourceOnly;
            result.CompareDifferent = this.CompareDifferent;
            result.CompareEqual = this.CompareEqual;
            result.CompareTargetOnly = this.CompareTargetOnly;

            return result;
        }

        #endregion


    }
}
