using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using TelroRia.ModelExtensions;
using TelroRia.ModelExtensions.Tests;
using Xunit;

namespace Toad.EC2.Console.Tests
{
	/// <summary>
	/// The EC2 console as the program opens it: the plug-in's manifest read from its folder, its
	/// action run, the credentials dialog answered with an account the test stores, against
	/// moto_server.
	/// </summary>
	[Collection("moto")]
	public class EC2ConsoleActionTests
	{
		private readonly MotoServer moto;

		public EC2ConsoleActionTests(MotoServer moto)
		{
			this.moto = moto;
		}

		/// <summary>
		/// Settings, licence (none stored), the main window, and the plug-in laid out as the build
		/// lays it out (Plugins/Toad.EC2.Console/ with its manifest); returns the console's action.
		/// </summary>
		private static bool laidOut;

		private static ActionEntry LoadAction()
		{
			if (laidOut)
				return ActionManager.GetActionByName("EC2.EC2Console");
			laidOut = true;
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "Toad.EC2.Console");
			Directory.CreateDirectory(plugin);
			File.Copy(Path.Combine(bin, "Toad.EC2.Console.actions.xml"), Path.Combine(plugin, "Toad.EC2.Console.actions.xml"), true);
			File.Copy(Path.Combine(bin, "Toad.EC2.Console.dll"), Path.Combine(plugin, "Toad.EC2.Console.dll"), true);
			string dir = Path.Combine(Path.GetTempPath(), "EC2Tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Global.ApplicationDataDirectory = dir;
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Global.Settings = settings;
			MapValidation.Initialize();
			if (Global.MainForm == null)
				new MainForm();
			ActionManager.Init();
			return ActionManager.GetActionByName("EC2.EC2Console");
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		private static IEnumerable<Control> Descendants(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}

		/// <summary>Runs the answer once a window of type T shows (a modal dialog included).</summary>
		private static void WhenShown<T>(Action<T> answer) where T : Form
		{
			Timer timer = new Timer() { Interval = 100 };
			timer.Tick += delegate
			{
				T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (dialog == null)
					return;
				timer.Stop();
				answer(dialog);
			};
			timer.Start();
		}

		/// <summary>
		/// Runs the console's action as a menu item runs it (with the window that holds the item),
		/// answering the credentials dialog it opens: the account, then the region from the list
		/// that choosing the account fills, then OK.
		/// </summary>
		private static EC2ManagementForm OpenConsole(string accountName, string regionName)
		{
			ActionEntry action = LoadAction();
			Assert.NotNull(action);
			Assert.False(action.NotLicensed);
			WhenShown<SelectCredentialsDialog>(dialog =>
			{
				ListBoxControl accounts = Find<ListBoxControl>(dialog, "lstAccounts");
				accounts.SelectedItem = accounts.Items.Cast<AmazonAccount>().Single(a => a.AccountName == accountName);
				ComboBoxEdit regions = Find<ComboBoxEdit>(dialog, "lstRegions");
				regions.SelectedItem = regions.Properties.Items.Cast<TelroRia.ModelExtensions.Region>().Single(r => r.RegionName == regionName);
				Find<SimpleButton>(dialog, "btnOK").PerformClick();
			});
			return (EC2ManagementForm)action.Invoker.Invoke((object)Global.MainForm);
		}

		/// <summary>
		/// Closes the console once its background image fetch (started when it opened) has finished:
		/// a fetch still running when moto_server stops never returns, and the test domain can't unload.
		/// </summary>
		private static void CloseConsole(EC2ManagementForm form)
		{
			for (int i = 0; i < 600 && !EC2ImageCache.Cache.ImageCacheFilled; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(100);
			}
			form.Close();
		}

		private static string EndPoint(AmazonAccount account)
		{
			return TelroRia.ModelExtensions.Region.GetRegions(account).Single(r => r.RegionName == "us-east-1").EndPoint;
		}

		[Fact]
		public void ActionOpensTheConsoleListingTheAccountsInstances()
		{
			string name = "ec2test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			AmazonAccount account = AmazonAccount.AddNewAccount(name, "AKIDCONSOLE", "secret");
			try
			{
				string ep = EndPoint(account);
				string image = MachineImage.GetAllImages(account, ep).First().ImageId;
				List<string> launched = MachineInstance.RunInstance(account, ep, image, null, new List<string>(), "m1.small", 2, 2)
					.Select(i => i.InstanceId).ToList();

				EC2ManagementForm form = OpenConsole(name, "us-east-1");

				Assert.Contains(form, Global.MainForm.Documents.Cast<object>());
				Assert.Equal(name + " (us-east-1)", Find<LabelControl>(form, "lblAccountName").Text);
				GridView rows = (GridView)Find<DevExpress.XtraGrid.GridControl>(form, "gcInstances").MainView;
				List<string> shown = Enumerable.Range(0, rows.RowCount).Select(i => (string)rows.GetRowCellValue(i, "InstanceID")).ToList();
				Assert.Subset(new HashSet<string>(shown), new HashSet<string>(launched));
				List<string> cards = Find<InstanceCardLayoutPanel>(form, "InstancesPanel").Controls.OfType<InstanceCard>().Select(c => c.Instance.InstanceId).ToList();
				Assert.Subset(new HashSet<string>(cards), new HashSet<string>(launched));
				CloseConsole(form);
			}
			finally
			{
				AmazonAccount.RemoveAccount(account);
			}
		}

		/// <summary>
		/// The credentials dialog's Edit: an account saved again under its own name stores its new
		/// key, and the console opens with it. Were the save refused, its message is closed and the
		/// edit cancelled, so that the test fails on the old key instead of waiting.
		/// </summary>
		[Fact]
		public void EditedCredentialsAreSavedUnderTheirOwnName()
		{
			string name = "ec2test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			AmazonAccount.AddNewAccount(name, "AKIDBEFORE", "secret");
			Timer refused = new Timer() { Interval = 100 };
			refused.Tick += delegate
			{
				var message = Application.OpenForms.OfType<Quest.Toad.Gui.Confirmations.ConfirmationForm>().FirstOrDefault(f => f.Visible);
				AddAmazonAccountForm edit = Application.OpenForms.OfType<AddAmazonAccountForm>().FirstOrDefault(f => f.Visible);
				if (message == null || edit == null)
					return;
				refused.Stop();
				message.Close();
				edit.DialogResult = DialogResult.Cancel;
			};
			try
			{
				ActionEntry action = LoadAction();
				WhenShown<SelectCredentialsDialog>(dialog =>
				{
					ListBoxControl accounts = Find<ListBoxControl>(dialog, "lstAccounts");
					accounts.SelectedItem = accounts.Items.Cast<AmazonAccount>().Single(a => a.AccountName == name);
					WhenShown<AddAmazonAccountForm>(edit =>
					{
						edit.AccessKey = "AKIDAFTER";
						refused.Start();
						Find<SimpleButton>(edit, "btnOK").PerformClick();
					});
					Find<SimpleButton>(dialog, "btnEdit").PerformClick();
					ComboBoxEdit regions = Find<ComboBoxEdit>(dialog, "lstRegions");
					regions.SelectedItem = regions.Properties.Items.Cast<TelroRia.ModelExtensions.Region>().Single(r => r.RegionName == "us-east-1");
					Find<SimpleButton>(dialog, "btnOK").PerformClick();
				});
				EC2ManagementForm form = (EC2ManagementForm)action.Invoker.Invoke((object)Global.MainForm);

				Assert.Equal("AKIDAFTER", AmazonAccount.GetAllAccounts().Single(a => a.AccountName == name).AccessKey);
				Assert.Equal(name + " (us-east-1)", Find<LabelControl>(form, "lblAccountName").Text);
				CloseConsole(form);
			}
			finally
			{
				refused.Stop();
				AmazonAccount.RemoveAccount(new AmazonAccount(name, "AKIDAFTER", "secret"));
			}
		}

		/// <summary>
		/// A region chosen in the credentials dialog is the region requests are made for: a key pair
		/// and an instance made at ap-northeast-1's endpoint are listed by the console opened there,
		/// and us-east-1 holds neither.
		/// </summary>
		[Fact]
		public void ConsoleOfTheChosenRegionListsWhatWasMadeThereOnly()
		{
			string name = "ec2test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			AmazonAccount account = AmazonAccount.AddNewAccount(name, "AKIDREGION", "secret");
			try
			{
				List<TelroRia.ModelExtensions.Region> regions = TelroRia.ModelExtensions.Region.GetRegions(account).ToList();
				string tokyo = regions.Single(r => r.RegionName == "ap-northeast-1").EndPoint;
				string virginia = regions.Single(r => r.RegionName == "us-east-1").EndPoint;
				string image = MachineImage.GetAllImages(account, tokyo).First().ImageId;
				KeyPair.CreateKeyPair(account, name, tokyo);
				string launched = MachineInstance.RunInstance(account, tokyo, image, name, new List<string>(), "m1.small", 1, 1).Single().InstanceId;

				EC2ManagementForm form = OpenConsole(name, "ap-northeast-1");
				GridView rows = (GridView)Find<DevExpress.XtraGrid.GridControl>(form, "gcInstances").MainView;
				Assert.Contains(launched, Enumerable.Range(0, rows.RowCount).Select(i => (string)rows.GetRowCellValue(i, "InstanceID")));
				CloseConsole(form);
				Assert.DoesNotContain(launched, MachineInstance.GetInstances(account, virginia).Select(i => i.InstanceId));
				Assert.DoesNotContain(name, KeyPair.GetKeyPairs(account, virginia).Select(k => k.KeyName));
			}
			finally
			{
				AmazonAccount.RemoveAccount(account);
			}
		}

		/// <summary>
		/// Each console's launch dialog lists the images of that console's region: with consoles open
		/// on us-east-1 and then ap-northeast-1, an image made a favourite at ap-northeast-1 is a
		/// favourite in the second console's dialog only.
		/// </summary>
		[Fact]
		public void LaunchDialogListsTheImagesOfItsConsolesRegion()
		{
			string name = "ec2test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			AmazonAccount account = AmazonAccount.AddNewAccount(name, "AKIDIMAGES", "secret");
			try
			{
				string tokyo = TelroRia.ModelExtensions.Region.GetRegions(account).Single(r => r.RegionName == "ap-northeast-1").EndPoint;
				string image = MachineImage.GetAllImages(account, tokyo).First().ImageId;
				TelroRia.ModelExtensions.Tag.AddTags(account, tokyo, new List<string> { image },
					new List<TelroRia.ModelExtensions.Tag> { TelroRia.ModelExtensions.Tag.NewTag(account, "favorite", string.Empty) });
				EC2ManagementForm virginia = OpenConsole(name, "us-east-1");
				EC2ManagementForm japan = OpenConsole(name, "ap-northeast-1");

				Func<EC2ManagementForm, List<string>> favourites = console =>
				{
					List<string> shown = null;
					WhenShown<StartEC2InstanceForm>(dialog =>
					{
						DevExpress.XtraTreeList.TreeList images = Find<DevExpress.XtraTreeList.TreeList>(dialog, "ttlImages");
						for (int i = 0; i < 600 && images.Nodes.Count == 0; i++)
						{
							Application.DoEvents();
							System.Threading.Thread.Sleep(100);
						}
						Find<CheckEdit>(dialog, "chkFavorites").Checked = true;
						shown = images.Nodes.Select(n => (string)n["Image ID"]).ToList();
						dialog.Close();
					});
					Find<HyperLinkEdit>(console, "linkNewInstance").ShowBrowser();
					return shown;
				};
				Assert.Empty(favourites(virginia));
				Assert.Equal(new[] { image }, favourites(japan));
				CloseConsole(japan);
				CloseConsole(virginia);
			}
			finally
			{
				AmazonAccount.RemoveAccount(account);
			}
		}

		/// <summary>
		/// The console's "launch new instance" link: the image, key pair, group and instance type
		/// chosen in its dialog, confirmed, start one instance of that type.
		/// </summary>
		[Fact]
		public void LaunchDialogStartsTheChosenImageWithTheChosenType()
		{
			string name = "ec2test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			AmazonAccount account = AmazonAccount.AddNewAccount(name, "AKIDLAUNCH", "secret");
			try
			{
				string ep = EndPoint(account);
				string image = MachineImage.GetAllImages(account, ep).First().ImageId;
				KeyPair.CreateKeyPair(account, name, ep);
				SecurityGroup.AddNewSecurityGroup(account, ep, name, "launch test");
				EC2ManagementForm form = OpenConsole(name, "us-east-1");
				string launchedId = null;

				WhenShown<StartEC2InstanceForm>(dialog =>
				{
					dialog.ImageID = image;
					Find<ComboBoxEdit>(dialog, "lstKeyPair").SelectedItem = name;
					Find<ListBoxControl>(dialog, "lstGroups").Items.Add(name);
					ComboBoxEdit size = Find<ComboBoxEdit>(dialog, "lstSize");
					size.SelectedItem = size.Properties.Items.Cast<InstanceType>().Single(t => t.Name == "m1.large");
					WhenShown<Quest.Toad.Gui.Confirmations.ConfirmationForm>(confirm =>
						Descendants(confirm).OfType<Button>().First(b => b.DialogResult == DialogResult.Yes).PerformClick());
					Find<SimpleButton>(dialog, "btnOK").PerformClick();
					launchedId = dialog.InstanceID;
				});
				Find<HyperLinkEdit>(form, "linkNewInstance").ShowBrowser();

				Assert.NotNull(launchedId);
				MachineInstance launched = MachineInstance.GetSingleInstance(account, ep, launchedId);
				Assert.Equal(image, launched.ImageId);
				Assert.Equal("m1.large", launched.InstanceType);
				Assert.Equal(name, launched.KeyName);
				Assert.Contains(name, launched.GroupNames);
				CloseConsole(form);
			}
			finally
			{
				AmazonAccount.RemoveAccount(account);
			}
		}
	}
}
