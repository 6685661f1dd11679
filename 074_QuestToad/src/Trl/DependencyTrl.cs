/*
 * Supplies an abstract dependency node. Subclasses produce the objects it uses and the objects
 * that use it, and BackgroundData bundles both lists into a serializable DependencyObject.
 * GetDependUses and GetDependUsedBy read the lists back from Data, falling back to empty
 * collections. Show hands the node to a DependencyControl, reusing the previous control when it is
 * one.
 */
using System;
using System.Text;
using Quest.Toad.Dov;
using System.Windows.Forms;
using AppObjects = Quest.Toad.Util.Global;

namespace Quest.Toad.Trl
{
	#region Depend Section

	public abstract class DependencyTrl : BackgroundCachedTrl, ITrlDependencies, ITrlShowExtended, ITrlShow, ITrlHelpTopic
	{
		#region Serialization

		/// <summary>
		/// Stores each list twice: as live TrlCollections marked NonSerialized, and as their
		/// serialized Location strings. After deserialization the collections are null and get
		/// rebuilt from the strings on first access.
		/// </summary>
		[Serializable]
		private class DependencyObject
		{
			[NonSerialized]
			private TrlCollection usesTrls;
			private System.Collections.Specialized.StringCollection usesLocation;
			[NonSerialized]
			private TrlCollection usedByTrls;
			private System.Collections.Specialized.StringCollection usedByLocation;

			public TrlCollection UsesTrls
			{
				get
				{
					if (usesTrls == null)
					{
						usesTrls = new TrlCollection();
						foreach (string s in usesLocation)
						{
							TrlParser p = new TrlParser(s);
							// DUMMY locations become plain BaseTrl objects instead of going
							// through TrlScheme.CreateTrl.
							if (p.Type == "DUMMY")
								usesTrls.Add(new BaseTrl(s));
							else
								usesTrls.Add(TrlScheme.CreateTrl(s));
						}
					}
					return usesTrls;
				}
			}

			public TrlCollection UsedByTrls
			{
				get
				{
					if (usedByTrls == null)
					{
						usedByTrls = new TrlCollection();
						foreach (string s in usedByLocation)
						{
							TrlParser p = new TrlParser(s);
							if (p.Type == "DUMMY")
								usedByTrls.Add(new BaseTrl(s));
							else
								usedByTrls.Add(TrlScheme.CreateTrl(s));
						}
					}
					return usedByTrls;
				}
			}

			/// <summary>
			/// Copies each Location in order, so a list of three nodes yields three strings that
			/// recreate those nodes later.
			/// </summary>
			internal DependencyObject(TrlCollection usesTrls, TrlCollection usedByTrls)
			{
				this.usesTrls = usesTrls;
				this.usedByTrls = usedByTrls;
				usesLocation = new System.Collections.Specialized.StringCollection();
				foreach (ITrl trl in usesTrls)
				{
					usesLocation.Add(trl.Location);
				}
				usedByLocation = new System.Collections.Specialized.StringCollection();
				foreach (ITrl trl in usedByTrls)
				{
					usedByLocation.Add(trl.Location);
				}
			}
		}
		#endregion

		#region	Properties

		public string HelpTopic { get; set; }

		public string HelpFile { get; set; }

		protected override object BackgroundData
		{
			// Calls GenerateDependUses before GenerateDependUsedBy on every read, so each access
			// runs both subclass queries again.
			get { return new DependencyObject(GenerateDependUses(), GenerateDependUsedBy()); }
		}
		#endregion Properties

		#region Constructor
		public DependencyTrl(TrlParser parser, Quest.Toad.Db.IConnection conn)
			: base(parser, conn)
		{
			Name = AppObjects.GetString(typeof(DependencyTrl), "Dependencies");
		}

		public DependencyTrl(TrlParser parser)
			: base(parser)
		{
			Name = AppObjects.GetString(typeof(DependencyTrl), "Dependencies");
		}

		public DependencyTrl(string trl, Quest.Toad.Db.IConnection conn)
			: base(trl, conn)
		{
			Name = AppObjects.GetString(typeof(DependencyTrl), "Dependencies");
		}

		public DependencyTrl(string trl)
			: base(trl)
		{
			Name = AppObjects.GetString(typeof(DependencyTrl), "Dependencies");
		}
		#endregion Constructor


		#region Methods
		protected abstract TrlCollection GenerateDependUsedBy();

		protected abstract TrlCollection GenerateDependUses();

		public TrlCollection GetDependUses()
		{
			// Data that is null or of another type yields a new empty collection rather than null.
			DependencyObject obj = this.Data as DependencyObject;

			if (obj != null)
			{
				return obj.UsesTrls;
			}

			return new TrlCollection();
		}

		public TrlCollection GetDependUsedBy()
		{
			DependencyObject obj = this.Data as DependencyObject;

			if (obj != null)
			{
				return obj.UsedByTrls;
			}

			return new TrlCollection();
		}

		public virtual Control Show(Control previous)
		{
			// Reuses the previous control only when it is already a DependencyControl. Any other
			// control, or the null passed by ITrlShow.Show, gets a new one.
			DependencyControl control = previous as DependencyControl;
			if (control == null)
				control = new DependencyControl();
			control.Trl = this;

			return control;
		}

		Control ITrlShow.Show()
		{
			return Show(null);
		}
		#endregion
	}
	#endregion
}
