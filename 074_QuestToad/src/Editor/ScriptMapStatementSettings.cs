/*
 * Holds one statement type's display settings for the editor's script map: whether it is shown,
 * its color and its title. All four values are set in the constructor and can be changed later
 * through the properties. The class is marked serializable, so all four fields, the Color
 * included, are written when an instance is serialized.
 */
using System;
using System.Drawing;

namespace Quest.Toad.Editor
{
  [Serializable]    
    internal class ScriptMapStatementSettings
    {
        private ScriptMapStatementType m_statementType;
        private Boolean m_show;        
        private Color m_color;
        private string m_title;

        public ScriptMapStatementSettings(ScriptMapStatementType statementType,Boolean show, Color color, string title)
        {
            m_statementType = statementType;
            m_show = show;
            m_color = color;
            m_title = title;
        }

        public ScriptMapStatementType StatementType
        {
            set { m_statementType = value; }
            get { return m_statementType; }
        }
        
        public Boolean Show
        {
            set { m_show = value; }
            get { return m_show; }
        }

        public Color Color
        {
            set { m_color = value; }
            get { return m_color; }
        }

        public String Title
        {
            set { m_title = value; }
            get { return m_title; }
        }
    }
}
