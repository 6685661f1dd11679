using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using Quest.Toad.ModelerDrawing.Controls;


namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    #region RelationLineObject
    /// <summary>
    /// Delegate that implements getting <see cref="RelationLineObject"/> line points according to the current graph settings and colum positions.
    /// </summary>
    /// <param name="line">The line whose points are to return.</param>
    internal delegate Point[] GetShapePointsDelegate(RelationLineObject line);

    /// <summary>
    /// Class that represents the diagram link between two fields of tables (<see cref="ColumnObject"/>) in a diagram.
    /// </summary>
    public class RelationLineObject
    {
        #region Class Members
        LogicalOperator logicalOperator;
        RelationObject relation;
        ColumnObject column1;
        ColumnObject column2;
        RelationCondition condition;

        /// <summary>
        /// These IDs keep the column identity, so links can be restored from XML by RestoreLinks
        /// before the column objects exist.
        /// </summary>
        Guid gcolumn1 = Guid.Empty;
        Guid gcolumn2 = Guid.Empty;

        /// <summary>
        /// Filled in by drawLine and read by the hit tests, so they hold the layout of the last
        /// paint.
        /// </summary>
        Point[] m_lines = new Point[6];
        Rectangle[] m_rects = new Rectangle[2];
        internal int m_lineWidth = 3;

        RelationLinePointType m_pointType1 = RelationLinePointType.Line;
        RelationLinePointType m_pointType2 = RelationLinePointType.Line;

        DashStyle m_lineStyle;

        Image m_customPoint1;
        Image m_customPoint2;

        Image m_pointImage1;
        Image m_pointImage2;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RelationLineObject"/> class.
        /// </summary>
        internal RelationLineObject()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationLineObject"/> class.
        /// </summary>
        /// <param name="relation">The <see cref="RelationObject"/> which contains this linkage.</param>
        /// <param name="column1">The first linked field in the left table of <see cref="RelationObject"/>.</param>
        /// <param name="column2">The second linked field in the right table of <see cref="RelationObject"/>.</param>
        /// <param name="condition">A <see cref="RelationCondition"/> that determines how the fields are linked.</param>
        internal RelationLineObject(RelationObject relation, ColumnObject column1, ColumnObject column2, RelationCondition condition)
        {
            this.relation = relation;

            this.column1 = column1;
            if (this.column1 != null)
            {
                this.gcolumn1 = column1.ID; ;
            }
            else
            {
                this.gcolumn1 = Guid.Empty;
            }

            this.column2 = column2;
            if (this.column2 != null)
            {
                this.gcolumn2 = column2.ID; ;
            }
            else
            {
                this.gcolumn2 = Guid.Empty;
            }

            this.condition = condition;
            // The relation must be non-null here, since its line width is read.
            m_lineWidth = relation.LineWidth;
        }
        #endregion

        #region RelationObject
        /// <summary>
        /// Gets a <see cref="RelationObject"/> link that contains this linkage.
        /// </summary>
        public RelationObject Relation
        {
            get
            {
                return relation;
            }
        }
        #endregion

        #region LeftColumn
        /// <summary>
        /// Gets the first linked field (<see cref="ColumnObject"/>) in the left table of <see cref="RelationObject"/>.
        /// </summary>
        public ColumnObject Column1
        {
            get
            {
                return column1;
            }
        }
        #endregion

        #region RightColumn
        /// <summary>
        /// Gets the second linked field (<see cref="ColumnObject"/>) in the right table of <see cref="RelationObject"/>.
        /// </summary>
        public ColumnObject Column2
        {
            get
            {
                return column2;
            }
        }
        #endregion

        #region LineWidth
        /// <summary>
        /// Gets or sets a width of link connector lines in pixels.
        /// </summary>
        public int LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                // The width is clamped to 1..5 pixels; for example, 0 becomes 1 and 9 becomes 5.
                // Only a real change triggers a repaint, and only when the relation is visible in
                // a diagram.
                if (value <= 0) value = 1;
                if (value > 5) value = 5;
                if (m_lineWidth != value)
                {
                    m_lineWidth = value;
                    if(relation.Diagram != null && relation.Diagram.testVisible(relation))
                    {
                        relation.Diagram.RefreshView();
                    }
                }
            }
        }
        #endregion

        #region LineStyle
        /// <summary>
        /// Gets or sets a style of line in <see cref="RelationGraphDiagram"/>.
        /// </summary>
        public DashStyle LineStyle
        {
            get
            {
                return m_lineStyle;
            }
            set
            {
                // A Custom dash style is turned into Solid.
                if (value == DashStyle.Custom) value = DashStyle.Solid;
                if (m_lineStyle != value)
                {
                    m_lineStyle = value;
                    if (relation.Diagram != null && relation.Diagram.testVisible(relation))
                    {
                        relation.Diagram.RefreshView();
                    }
                }
            }
        }
        #endregion

        #region PointType1
        /// <summary>
        /// Gets or sets a type of ending of link of relation object.
        /// </summary>
        public RelationLinePointType PointType1
        {
            get
            {
                return m_pointType1;
            }
            set
            {
                if (m_pointType1 != value)
                {
                    m_pointType1 = value;
                    if (relation.Diagram != null && relation.Diagram.testVisible(relation))
                    {
                        relation.Diagram.RefreshView();
                    }
                }
            }
        }
        #endregion

        #region PointType2
        /// <summary>
        /// Gets or sets a type of beginning of link of relation object.
        /// </summary>
        public RelationLinePointType PointType2
        {
            get
            {
                return m_pointType2;
            }
            set
            {
                if (m_pointType2 != value)
                {
                    m_pointType2 = value;
                    if (relation.Diagram != null && relation.Diagram.testVisible(relation))
                    {
                        relation.Diagram.RefreshView();
                    }
                }
            }
        }
        #endregion

        #region CustomPointImage1
        /// <summary>
        /// Gets or sets an image for ending of link if it is <see cref="RelationLinePointType.Custom"/>.
        /// </summary>
        public Image CustomPointImage1
        {
            get
            {
                return m_customPoint1;
            }
            set
            {
                if (m_customPoint1 != value)
                {
                    m_customPoint1 = value;
                    if (relation.Diagram != null)
                    {
                        // A new custom image only changes the picture when this ending uses a
                        // custom type, so other types skip the repaint.
                        if (m_pointType1 == RelationLinePointType.Custom || m_pointType1 == RelationLinePointType.CustomFlippy)
                        {
                            if (relation.Diagram.testVisible(relation))
                            {
                                relation.Diagram.RefreshView();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region CustomPointImage2
        /// <summary>
        /// Gets or sets an image for beginning of link if it is <see cref="RelationLinePointType.Custom"/>.
        /// </summary>
        public Image CustomPointImage2
        {
            get
            {
                return m_customPoint2;
            }
            set
            {
                if (m_customPoint2 != value)
                {
                    m_customPoint2 = value;
                    if (relation.Diagram != null)
                    {
                        if (m_pointType2 == RelationLinePointType.Custom || m_pointType2 == RelationLinePointType.CustomFlippy)
                        {
                            if (relation.Diagram.testVisible(relation))
                            {
                                relation.Diagram.RefreshView();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region SecondPointImage1
        /// <summary>
        /// Gets or sets an image position which is drawn outside of relation link by ending.
        /// </summary>
        public Image SecondPointImage1
        {
            get
            {
                return m_pointImage1;
            }
            set
            {
                if (m_pointImage1 != value)
                {
                    m_pointImage1 = value;
                    if (relation.Diagram != null && relation.Diagram.testVisible(relation))
                    {
                        relation.Diagram.RefreshView();
                    }
                }
            }
        }
        #endregion

        #region SecondPointImage2
        /// <summary>
        /// Gets or sets an image position which is drawn outside of relation link by beginning.
        /// </summary>
        public Image SecondPointImage2
        {
            get
            {
                return m_pointImage2;
            }
            set
            {
                if (m_pointImage2 != value)
                {
                    m_pointImage2 = value;
                    if (relation.Diagram != null && relation.Diagram.testVisible(relation))
                    {
                        relation.Diagram.RefreshView();
                    }
                }
            }
        }
        #endregion

        #region Condition
        /// <summary>
        /// Gets or sets a <see cref="RelationCondition"/> that determines how the fields are linked.
        /// </summary>
        public RelationCondition Condition
        {
            get
            {
                return condition;
            }
            set
            {
                if (condition != value)
                {
                    condition = value;
                    if (relation.Diagram != null && relation.Diagram.testVisible(relation))
                    {
                        relation.Diagram.RefreshView();
                    }
                }
            }
        }
        #endregion

        #region LogicalOperator
        /// <summary>
        /// Gets or sets the <see cref="LogicalOperator"/> of this linkage.
        /// </summary>
        public LogicalOperator LogicalOperator
        {
            get
            {
                return logicalOperator;
            }
            set
            {
                logicalOperator = value;
            }
        }
        #endregion

        #region Internal Readonly Value
        /// <summary>
        /// Sets a <see cref="RelationObject"/> link that contains this linkage.
        /// </summary>
        internal void setRelation(RelationObject relation)
        {
            this.relation = relation;
        }

        /// <summary>
        /// Sets a <see cref="RelationCondition"/> that determines how the fields are linked.
        /// </summary>
        /// <param name="condition">The <see cref="RelationCondition"/> to set.</param>
        internal void setCondition(RelationCondition condition)
        {
            this.condition = condition;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Draws the line on specified graphics.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> to draw the line on.</param>
        /// <param name="active">A value determines if this link is selected.</param>
        internal void drawLine(Graphics g, bool active)
        {
            Pen penLine;

            // Get Zoomed Values Line Width If Need (Only Less Than 100%)
            int lineWidth = m_lineWidth;
            // The line width only shrinks when zooming out; zooming in keeps the set width.
            // Integer division rounds down, so the width never drops below 1. For example, width 3
            // at zoom 50 gives 1, and at zoom 25 it gives 0, which is raised to 1.
            if (relation.Diagram != null && relation.Diagram.Zoom < 100)
            {
                lineWidth = (lineWidth * relation.Diagram.Zoom) / 100;
                if (lineWidth < 1) lineWidth = 1;
            }

            // Get Zoomed Values Diagram Items If Need
            int pointSize = 16;        // ARROW_WIDTH
            // The arrow size scales with zoom in both directions. Below 4 it is set to 8, not 4.
            // Examples: zoom 150 gives 24, zoom 50 gives 8, and zoom 20 gives 3, which is raised
            // to 8.
            if (relation.Diagram != null && relation.Diagram.Zoom != 100)
            {
                pointSize = (pointSize * relation.Diagram.Zoom) / 100;
                if (pointSize < 4) pointSize = 8;
            }

            if (active) penLine = new Pen(new SolidBrush(Color.FromKnownColor(KnownColor.ControlDarkDark)), lineWidth);
            else penLine = new Pen(new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark)), lineWidth);

            penLine.DashStyle = m_lineStyle;
            // Round caps make the dashes and dots look softer.
            if (m_lineStyle != DashStyle.Solid)
            {
                penLine.EndCap = LineCap.Round;
                penLine.StartCap = LineCap.Round;
            }

            Rectangle rect1 = relation.Table1.GetContainer().Bounds;
            Rectangle rect2 = relation.Table2.GetContainer().Bounds;

            int y1, y2;

            if (column1 != null) y1 = relation.Table1.GetContainer().GetColumnTop(column1);
            else y1 = relation.Table1.GetContainer().GetColumnTop(null);

            if (column2 != null) y2 = relation.Table2.GetContainer().GetColumnTop(column2);
            else y2 = relation.Table2.GetContainer().GetColumnTop(null);

            Point topLeftP1 = new Point(rect1.X, y1);
            Point topRightP1 = new Point(rect1.X + rect1.Width, y1);

            Point topLeftP2 = new Point(rect2.X, y2);
            Point topRightP2 = new Point(rect2.X + rect2.Width, y2);

            int minDist = int.MaxValue;
            Point p1 = Point.Empty;
            Point p2 = Point.Empty;

            // Picks the pair of table edges (left or right of each table) whose X values are
            // closest, so the line takes the shortest horizontal path. The comparisons are strict,
            // so on a tie the earlier pair wins. For example, table 1 spanning X 100..200 and
            // table 2 spanning X 250..400 give distances 150, 300, 50 and 200, so the right edge
            // of table 1 is joined to the left edge of table 2.
            if (Math.Abs(topLeftP1.X - topLeftP2.X) < minDist)
            {
                p1 = topLeftP1;
                p2 = topLeftP2;
                minDist = Math.Abs(topLeftP1.X - topLeftP2.X);
            }

            if (Math.Abs(topLeftP1.X - topRightP2.X) < minDist)
            {
                p1 = topLeftP1;
                p2 = topRightP2;
                minDist = Math.Abs(topLeftP1.X - topRightP2.X);
            }

            if (Math.Abs(topRightP1.X - topLeftP2.X) < minDist)
            {
                p1 = topRightP1;
                p2 = topLeftP2;
                minDist = Math.Abs(topRightP1.X - topLeftP2.X);
            }

            if (Math.Abs(topRightP1.X - topRightP2.X) < minDist)
            {
                p1 = topRightP1;
                p2 = topRightP2;
                minDist = Math.Abs(topRightP1.X - topRightP2.X);
            }

            // Moving Line Along
            if (relation.Diagram != null)
            {
                int space = 2;
                if (m_pointType1 != RelationLinePointType.Line) space += pointSize;
                if (m_pointImage1 != null) space += pointSize;
                if (p1 == topLeftP1 && p1.X - space < 0) p1 = topRightP1;
                else if (p1 == topRightP1 && p1.X + space > relation.Diagram.ClientSize.Width) p1 = topLeftP1;

                space = 2;
                if (m_pointType2 != RelationLinePointType.Line) space += pointSize;
                if (m_pointImage2 != null) space += pointSize;
                if (p2 == topLeftP2 && p2.X - space < 0) p2 = topRightP2;
                else if (p2 == topRightP2 && p2.X + space > relation.Diagram.ClientSize.Width) p2 = topLeftP2;
            }

            // Leftmost Point
            m_lines[0] = p1;

            // Second Point (If Ending Of Line Needs)
            if (m_pointType1 == RelationLinePointType.Line)
            {
                m_lines[1] = m_lines[0];
            }
            else if (p1 == topLeftP1 || p1 == topLeftP2)
            {
                m_lines[1] = new Point(m_lines[0].X - pointSize, m_lines[0].Y);
            }
            else
            {
                m_lines[1] = new Point(m_lines[0].X + pointSize, m_lines[0].Y);
            }

            // Rightmost Point
            m_lines[5] = p2;

            // Second Point From The End (If Ending Of Line Needs)
            if (m_pointType2 == RelationLinePointType.Line)
            {
                m_lines[4] = m_lines[5];
            }
            else if (p2 == topLeftP1 || p2 == topLeftP2)
            {
                m_lines[4] = new Point(m_lines[5].X - pointSize, m_lines[5].Y);
            }
            else
            {
                m_lines[4] = new Point(m_lines[5].X + pointSize, m_lines[5].Y);
            }

            // Get Position Of Middle Point
            Point pt3 = new Point(m_lines[1].X + ((m_lines[4].X - m_lines[1].X) / 2), m_lines[1].Y + ((m_lines[4].Y - m_lines[1].Y) / 2));

            // Get Position Of Join Icons Rect And Middle Points Of Line
            bool isLineHorizontal = false;
            if (Math.Abs(m_lines[1].X - m_lines[4].X) < Math.Abs(m_lines[1].Y - m_lines[4].Y)) isLineHorizontal = true;

            // The icon images are drawn for left-to-right reading. When
            // the line runs upward, or goes from right to left, the join side and the comparison
            // direction are mirrored, so the picture still reads from Column1 to Column2.
            bool swapJoinTypeAndCondition = false;
            if (isLineHorizontal)
            {
                if (m_lines[1].Y > m_lines[4].Y) swapJoinTypeAndCondition = true;
                else if (m_lines[1].X > m_lines[4].X) swapJoinTypeAndCondition = true;
            }
            else if (m_lines[1].X > m_lines[4].X) swapJoinTypeAndCondition = true;

            Rectangle joinIconsRect = Rectangle.Empty;

            if (relation.RelationType != RelationType.InnerJoin && relation.ShowJoin)
            {
                if (isLineHorizontal)
                {
                    Size iconSize = ImagesContainer.RelationTypesV.ImageSize;
                    // Icon size scales with zoom, with each side kept at least 4 pixels. For
                    // example, a 32-pixel side at zoom 50 becomes 16, and at zoom 10 it becomes 3,
                    // which is raised to 4.
                    if (relation != null && relation.Diagram.Zoom != 100)
                    {
                        iconSize.Width = (iconSize.Width * relation.Diagram.Zoom) / 100;
                        if (iconSize.Width < 4) iconSize.Width = 4;
                        iconSize.Height = (iconSize.Height * relation.Diagram.Zoom) / 100;
                        if (iconSize.Height < 4) iconSize.Height = 4;
                    }

                    joinIconsRect = new Rectangle(pt3.X - (iconSize.Width / 2), pt3.Y - (iconSize.Height / 2),
                                                    iconSize.Width, iconSize.Height);

                    // Gap points 2 and 3 follow the direction of the line, so the polyline runs on
                    // through the icon area without doubling back.
                    if (m_lines[1].Y < m_lines[4].Y)
                    {
                        m_lines[2] = new Point(pt3.X, pt3.Y - (iconSize.Height / 2));
                        m_lines[3] = new Point(pt3.X, pt3.Y + (iconSize.Height / 2));
                    }
                    else
                    {
                        m_lines[2] = new Point(pt3.X, pt3.Y + (iconSize.Height / 2));
                        m_lines[3] = new Point(pt3.X, pt3.Y - (iconSize.Height / 2));
                    }
                }
                else
                {
                    Size iconSize = ImagesContainer.RelationTypes.ImageSize;
                    if (relation != null && relation.Diagram.Zoom != 100)
                    {
                        iconSize.Width = (iconSize.Width * relation.Diagram.Zoom) / 100;
                        if (iconSize.Width < 4) iconSize.Width = 4;
                        iconSize.Height = (iconSize.Height * relation.Diagram.Zoom) / 100;
                        if (iconSize.Height < 4) iconSize.Height = 4;
                    }

                    joinIconsRect = new Rectangle(pt3.X - (iconSize.Width / 2), pt3.Y - (iconSize.Height / 2),
                                                    iconSize.Width, iconSize.Height);

                    if (m_lines[1].X < m_lines[4].X)
                    {
                        m_lines[2] = new Point(pt3.X - (iconSize.Width / 2), pt3.Y);
                        m_lines[3] = new Point(pt3.X + (iconSize.Width / 2), pt3.Y);
                    }
                    else
                    {
                        m_lines[2] = new Point(pt3.X + (iconSize.Width / 2), pt3.Y);
                        m_lines[3] = new Point(pt3.X - (iconSize.Width / 2), pt3.Y);
                    }
                }
            }
            else
            {
                // With no join icons, both gap points fall on the midpoint, so the line passes
                // straight through it.
                m_lines[2] = pt3;
                m_lines[3] = pt3;
            }

            // Draw Line
            g.DrawLines(penLine, new Point[] { m_lines[0], m_lines[1], m_lines[2], m_lines[3], m_lines[4], m_lines[5] });

            // Draw Points (There Are No Control Points)
            drawPoint(g, penLine.Color, relation.Diagram.BackColor, m_pointType1, m_customPoint1, m_lines[1], m_lines[0]);
            drawPoint(g, penLine.Color, relation.Diagram.BackColor, m_pointType2, m_customPoint2, m_lines[4], m_lines[5]);

            // Draw Image Near Ending Of The Line
            if (m_pointImage1 != null)
            {
                // The extra image sits beyond the stub end, on the side away from the table. That
                // is to the right of a right-edge anchor and to the left of a left-edge anchor.
                // The rectangle is remembered so that testPointInIcons can hit-test it later.
                if (m_lines[0].X == topRightP1.X)
                {
                    m_rects[0] = new Rectangle(m_lines[1].X, m_lines[1].Y - (pointSize / 2), pointSize, pointSize);
                }
                else
                {
                    m_rects[0] = new Rectangle(m_lines[1].X - pointSize, m_lines[1].Y - (pointSize / 2), pointSize, pointSize);
                }
                drawPointImage(g, m_pointImage1, m_rects[0]);
            }
            else
            {
                // It is cleared so that hit-testing does not use an image rectangle from an
                // earlier paint.
                m_rects[0] = Rectangle.Empty;
            }

            // Draw Image Near Beginning Of The Line
            if (m_pointImage2 != null)
            {
                if (m_lines[5].X == topRightP2.X)
                {
                    m_rects[1] = new Rectangle(m_lines[4].X, m_lines[4].Y - (pointSize / 2), pointSize, pointSize);
                }
                else
                {
                    m_rects[1] = new Rectangle(m_lines[4].X - pointSize, m_lines[4].Y - (pointSize / 2), pointSize, pointSize);
                }
                drawPointImage(g, m_pointImage2, m_rects[1]);
            }
            else
            {
                m_rects[1] = Rectangle.Empty;
            }

            // Draw Join Type Icons
            if (relation.RelationType != RelationType.InnerJoin && relation.ShowJoin)
            {
                RelationType relationType = relation.RelationType;
                RelationCondition relationCondition = condition;

                if (isLineHorizontal)
                {
                    // Mirroring swaps left and right joins and turns Less/More into each other,
                    // and NotLess/NotMore likewise. Any other join type or condition is kept as
                    // is.
                    if (swapJoinTypeAndCondition)
                    {
                        switch (relationType)
                        {
                            case RelationType.LeftJoin:
                                relationType = RelationType.RightJoin;
                                break;
                            case RelationType.RightJoin:
                                relationType = RelationType.LeftJoin;
                                break;
                        }

                        switch (relationCondition)
                        {
                            case RelationCondition.Less:
                                relationCondition = RelationCondition.More;
                                break;
                            case RelationCondition.NotLess:
                                relationCondition = RelationCondition.NotMore;
                                break;
                            case RelationCondition.More:
                                relationCondition = RelationCondition.Less;
                                break;
                            case RelationCondition.NotMore:
                                relationCondition = RelationCondition.NotLess;
                                break;
                        }
                    }

                    g.DrawImage(ImagesContainer.GetRelationTypeImageV(relationType), joinIconsRect);
                    g.DrawImage(ImagesContainer.GetRelationConditionImage(relationCondition), joinIconsRect);
                }
                else
                {
                    if (swapJoinTypeAndCondition)
                    {
                        switch (relationType)
                        {
                            case RelationType.LeftJoin:
                                relationType = RelationType.RightJoin;
                                break;
                            case RelationType.RightJoin:
                                relationType = RelationType.LeftJoin;
                                break;
                        }

                        switch (relationCondition)
                        {
                            case RelationCondition.Less:
                                relationCondition = RelationCondition.More;
                                break;
                            case RelationCondition.NotLess:
                                relationCondition = RelationCondition.NotMore;
                                break;
                            case RelationCondition.More:
                                relationCondition = RelationCondition.Less;
                                break;
                            case RelationCondition.NotMore:
                                relationCondition = RelationCondition.NotLess;
                                break;
                        }
                    }

                    g.DrawImage(ImagesContainer.GetRelationTypeImage(relationType), joinIconsRect);
                    g.DrawImage(ImagesContainer.GetRelationConditionImage(relationCondition), joinIconsRect);
                }
            }

            // Draw Description
            if (relation.ShowCaption)
            {
                string caption = string.Empty;
                // Non-inner relations with both columns set show "column condition column";
                // otherwise the relation alias is shown. If both are empty, nothing is drawn.
                if (relation.RelationType != RelationType.InnerJoin && column1 != null && column2 != null)
                {
                    caption = column1.ToString() + ' ' + RelationConditionName.GetName(condition) + ' ' + column2.ToString();
                }
                else if (relation.Alias.Length > 0)
                {
                    caption = relation.Alias;
                }

                if (caption.Length > 0)
                {
                    SizeF textSize = g.MeasureString(caption, relation.Diagram.paintControl.Font);

                    RectangleF textRect;
                    // With join icons, the caption goes just below the icon rectangle. Without
                    // icons, a nearly level line gets the text below its midpoint, and a steeper
                    // line gets it centred on the midpoint.
                    if (relation.RelationType != RelationType.InnerJoin && relation.ShowJoin)
                    {
                        textRect = new RectangleF(pt3.X - (textSize.Width / 2), joinIconsRect.Bottom, textSize.Width, textSize.Height);
                    }
                    else
                    {
                        if (Math.Abs(m_lines[1].Y - m_lines[4].Y) <= textSize.Height)
                        {
                            textRect = new RectangleF(pt3.X - (textSize.Width / 2), pt3.Y, textSize.Width, textSize.Height);
                        }
                        else
                        {
                            textRect = new RectangleF(pt3.X - (textSize.Width / 2), pt3.Y -(textSize.Height / 2), textSize.Width, textSize.Height);
                        }
                    }

                    // The caption is kept from starting left of the visible area.
                    if (textRect.X < 0) textRect.X = 0;
                    g.DrawString(caption, relation.Diagram.paintControl.Font, new SolidBrush(relation.Diagram.ForeColor), textRect);
                }
            }
        }

        /// <summary>
        /// Determines whether the specified point is in link area.
        /// </summary>
        /// <param name="pt">The <see cref="Point"/> to test.</param>
        internal bool testPoint(Point pt)
        {
            // Hit-testing uses the points stored by the last drawLine call, so it reflects the
            // most recently painted layout.
            for (int i = 1; i < m_lines.Length; i++)
            {
                if (testPointOnLine(pt, m_lines[i - 1], m_lines[i])) return true;
            }
            if (testPointInRect(pt)) return true;
            if (testPointInIcons(pt)) return true;
            return false;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Return the string representation of the current linkage.
        /// </summary>
        public override string ToString()
        {
            // Both columns must be set here, since their names are read.
            return string.Format("{0}->{1}", column1.Name, column2.Name);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Draws the point on specified coordinates.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> to draw the point on.</param>
        /// <param name="foreColor">Color for new points.</param>
        /// <param name="backColor">Color for points' background.</param>
        /// <param name="type">Type of point</param>
        /// <param name="customImage">Optional custom image</param>
        /// <param name="p1">One point of a line  (The part to which it points)</param>
        /// <param name="p2">Second point of a line  (The part from which it goes)</param>
        private void drawPoint(Graphics g, Color foreColor, Color backColor, RelationLinePointType type, Image customImage, Point p1, Point p2)
        {
            Bitmap img = null;

            switch (type)
            {
                case RelationLinePointType.None:
                case RelationLinePointType.Line:
                    {
                        return;
                    }
                    
                case RelationLinePointType.Custom:
                case RelationLinePointType.CustomFlippy:
                    {

                        // A copy is made because the colour replacement and the flip below change
                        // the bitmap, and the copy is disposed at the end. The supplied custom
                        // image itself stays unchanged.
                        if (customImage != null) img = new Bitmap(customImage);
                        break;

                    }
                default:
                    {
                        img = (Bitmap)ImagesContainer.GetRelationPointImage(type);
                        break;
                    }
            }

            if (img == null) return;

            Size sz = img.Size;

            // The ending glyph scales like the icons, with each side at least 4 pixels.
            if (relation != null && relation.Diagram.Zoom != 100)
            {
                sz.Width = (sz.Width * relation.Diagram.Zoom) / 100;
                if (sz.Width < 4) sz.Width = 4;
                sz.Height = (sz.Height * relation.Diagram.Zoom) / 100;
                if (sz.Height < 4) sz.Height = 4;
            }

            // Black pixels take the line colour and white pixels take the diagram background, so
            // the glyph fits the current colours and the selection state.
            ImagesContainer.ReplaceImageColor(ref img, Color.Black, foreColor);
            ImagesContainer.ReplaceImageColor(ref img, Color.White, backColor);

            Rectangle rect;
            // The glyph is drawn ending at the anchor when the stub goes left, and starting at the
            // anchor when it goes right. In the right-going case it is mirrored, except for the
            // One and Custom types, which are drawn unmirrored. The +1 on Y lines the glyph up
            // with the line's pixel row.
            if (p1.X <= p2.X)
            {
                rect = new Rectangle(p2.X - sz.Width, p2.Y - (sz.Height / 2) + 1, sz.Width, sz.Height);
            }
            else
            {
                if (type != RelationLinePointType.One && type != RelationLinePointType.Custom) img.RotateFlip(RotateFlipType.RotateNoneFlipX);
                rect = new Rectangle(p2.X, p2.Y - (sz.Height / 2) + 1, sz.Width, sz.Height);
            }

            // Draw Image
            g.DrawImage(img, rect, new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);

            img.Dispose();
        }

        /// <summary>
        /// Draws the image on specified coordinates.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> to draw the image on.</param>
        /// <param name="img">The <see cref="Image"/> to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw in.</param>
        private static void drawPointImage(Graphics g, Image img, Rectangle rect)
        {
            if (img == null) return;
            // An empty or negative rectangle draws nothing.
            if (rect.Width <= 0 || rect.Height <= 0) return;
            g.DrawImage(img, rect);
        }

        /// <summary>
        /// Determines whether the specified point is on line.
        /// </summary>
        /// <param name="pt">The <see cref="Point"/> to test.</param>
        /// <param name="p1">One point of a line to test.</param>
        /// <param name="p2">Second point of a line to test.</param>
        private static bool testPointOnLine(Point pt, Point p1, Point p2)
        {
            // A point counts as on the segment if it lies within 2 pixels of it. Step one rejects
            // points outside the segment's bounding box grown by that tolerance.
            int delta = 2;

            if (pt.X >= Math.Max(p1.X, p2.X) + delta || pt.X <= Math.Min(p1.X, p2.X) - delta) return false;
            if (pt.Y >= Math.Max(p1.Y, p2.Y) + delta || pt.Y <= Math.Min(p1.Y, p2.Y) - delta) return false;

            // Segments that are nearly horizontal or vertical, including zero-length ones, are
            // accepted by the box test alone. This also ensures that the slope below is never
            // computed from a zero X difference.
            if (Math.Abs(p1.X - p2.X) <= delta || Math.Abs(p1.Y - p2.Y) <= delta) return true;

            double k = (double)(p2.Y - p1.Y) / (p2.X - p1.X);
            double b = p1.Y - (k * p1.X);

            int p3;
            // For shallow slopes the line's Y at pt.X is compared; for steep slopes its X at pt.Y
            // is compared. This keeps the tolerance meaningful in both cases. Example: p1 (0,0),
            // p2 (10,5) gives k 0.5 and b 0; pt (4,3) gives line Y 2, which is within 2 pixels, so
            // it is a hit.
            if (Math.Abs(k) < 1)
            {
                p3 = (int)((k * pt.X) + b);
                return (pt.Y >= p3 - delta && pt.Y <= p3 + delta);
            }

            p3 = (int)((pt.Y - b) / k);
            return (pt.X >= p3 - delta && pt.X <= p3 + delta);
        }

        /// <summary>
        /// Determines whether the specified point is in rect.
        /// </summary>
        /// <param name="p">The <see cref="Point"/> to test.</param>
        private bool testPointInRect(Point p)
        {
            // Equal gap points mean no join icons were laid out, so there is no icon area to hit.
            // Otherwise the hit area is a diamond centred on the gap: |dx| + |dy| <= half the gap
            // length. Example: with half-length 8, a point at dx 3, dy 5 is inside because 5 <= 8
            // - 3.
            if (m_lines[2] == m_lines[3]) return false;
            int x = m_lines[2].X + ((m_lines[3].X - m_lines[2].X) / 2);
            int y = m_lines[2].Y + ((m_lines[3].Y - m_lines[2].Y) / 2);

            int size;
            if (m_lines[2].Y == m_lines[3].Y)
            {
                size = Math.Abs(m_lines[2].X - m_lines[3].X) / 2;
            }
            else
            {
                size = Math.Abs(m_lines[2].Y - m_lines[3].Y) / 2;
            }

            int dy = Math.Abs(p.Y - y);
            int dx = Math.Abs(p.X - x);
            return (dy <= size && dx <= size && dy <= size - dx);
        }

        /// <summary>
        /// Determines whether the specified point is in image rectangles near beginning and ending of line.
        /// </summary>
        /// <param name="p">The <see cref="Point"/> to test.</param>
        private bool testPointInIcons(Point p)
        {
            foreach (Rectangle rect in m_rects)
            {
                if (rect.IsEmpty) continue;
                if (rect.Contains(p)) return true;
            }
            return false;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes the object information and all its children objects to XML element.
        /// </summary>
        /// <param name="node">The XML element to write the information to.</param>
        protected internal void WriteXml(System.Xml.XmlElement node)
        {
            // Columns that are not set are left out; on reading, a missing column is taken as
            // Guid.Empty.
            if (column1 != null) XmlHelper.WriteGuid(node, "Column1", column1.ID);
            if (column2 != null) XmlHelper.WriteGuid(node, "Column2", column2.ID);

            XmlHelper.WriteEnum(node, "Condition", condition);
            XmlHelper.WriteInt32(node, "LineWidth", m_lineWidth);
            XmlHelper.WriteEnum(node, "LineStyle", m_lineStyle);

            XmlHelper.WriteEnum(node, "PointType1", m_pointType1);
            XmlHelper.WriteEnum(node, "PointType2", m_pointType2);

            if (m_customPoint1 != null) XmlHelper.WriteImage(node, "CustomPointImage1", m_customPoint1);
            if (m_customPoint2 != null) XmlHelper.WriteImage(node, "CustomPointImage2", m_customPoint2);
            if (m_pointImage1 != null) XmlHelper.WriteImage(node, "SecondPointImage1", m_pointImage1);
            if (m_pointImage2 != null) XmlHelper.WriteImage(node, "SecondPointImage2", m_pointImage2);

            XmlHelper.WriteEnum(node, "LogicalOperator", logicalOperator);
        }

        /// <summary>
        /// Reads and restores the object information and all its children objects from XML element.
        /// </summary>
        /// <param name="node">The XML element to read the information from.</param>
        protected internal void ReadXml(System.Xml.XmlElement node)
        {
            if (XmlHelper.TestXmlElement(node, "Column1"))
            {
                gcolumn1 = XmlHelper.ReadGuid(node, "Column1");
            }
            else
            {
                gcolumn1 = Guid.Empty;
            }

            if (XmlHelper.TestXmlElement(node, "Column2"))
            {
                gcolumn2 = XmlHelper.ReadGuid(node, "Column2");
            }
            else
            {
                gcolumn2 = Guid.Empty;
            }

            condition = (RelationCondition)XmlHelper.ReadEnum(node, "Condition", typeof(RelationCondition));
            // This field is assigned directly, so the 1..5 clamp of the LineWidth property does
            // not apply to loaded values.
            m_lineWidth = XmlHelper.ReadInt32(node, "LineWidth");
            m_lineStyle = (DashStyle)XmlHelper.ReadEnum(node, "LineStyle", typeof(DashStyle));

            m_pointType1 = (RelationLinePointType)XmlHelper.ReadEnum(node, "PointType1", typeof(RelationLinePointType));
            m_pointType2 = (RelationLinePointType)XmlHelper.ReadEnum(node, "PointType2", typeof(RelationLinePointType));

            // Image and operator elements are optional; when one is missing, the current value is
            // kept.
            if (XmlHelper.TestXmlElement(node, "CustomPointImage1")) m_customPoint1 = XmlHelper.ReadImage(node, "CustomPointImage1");
            if (XmlHelper.TestXmlElement(node, "CustomPointImage2")) m_customPoint2 = XmlHelper.ReadImage(node, "CustomPointImage2");

            if (XmlHelper.TestXmlElement(node, "SecondPointImage1")) m_pointImage1 = XmlHelper.ReadImage(node, "SecondPointImage1");
            if (XmlHelper.TestXmlElement(node, "SecondPointImage2")) m_pointImage2 = XmlHelper.ReadImage(node, "SecondPointImage2");

            if (XmlHelper.TestXmlElement(node, "LogicalOperator")) logicalOperator = (LogicalOperator)XmlHelper.ReadEnum(node, "LogicalOperator", typeof(LogicalOperator));
        }

        /// <summary>
        /// Restores and links columns from loaded Diagram in the current context.
        /// </summary>
        /// <param name="context">Context to restore and link in.</param>
        protected internal virtual void RestoreLinks(System.Collections.Hashtable context)
        {
            // This needs the IDs loaded by ReadXml or set in the constructor. An ID missing from
            // the context, or one that is not a ColumnObject, leaves the column null.
            column1 = context[gcolumn1] as ColumnObject;
            column2 = context[gcolumn2] as ColumnObject;
        }
        #endregion
    }
    #endregion
}
