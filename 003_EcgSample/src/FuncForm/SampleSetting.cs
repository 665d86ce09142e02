/*
 * A dialog that gathers ECG sampling options, saves them through EcgSample.SaveSampleSetting and
 * hands the new object to OnSamplingSetup. On load it builds the button-to-tab map, calls initUI
 * and then loadSettings, and clicks the Sample tab button. OK applies and then closes, while
 * Cancel closes without saving.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Component;
using Fennemex.Utilities;
using Newtonsoft.Json;

using Workstation.Base;
using Fennemex.Common;


namespace Ecg.Sample.FuncForm
{
	public partial class SampleSetting: BaseDialogForm
	{
		/// <summary>
		/// Pairs each tab-header button with a tab index. It is filled on load, before any tab
		/// button click is simulated.
		/// </summary>
		System.Collections.Generic.Dictionary<Fennemex.Component.Controls.RoundButton, int> _tabMapping;
		/// <summary>
		/// Apply copies WaveSettingInfo from this field into every object it saves, so the field
		/// must be non-null by the time Apply runs.
		/// </summary>
		Fennemex.Common.SampleSettings _sampleSettings;
		/// <summary>
		/// Receives the newly built settings only after they have been saved.
		/// </summary>
		public System.Action<Fennemex.Common.SampleSettings> OnSamplingSetup;


		void EcgSettings_Load( object sender, EventArgs e )
		{
			_tabMapping = new System.Collections.Generic.Dictionary<Fennemex.Component.Controls.RoundButton, int>
				{
					{ btnSample, 0 }, { btnLeadSystem, 1 }
				};

			// initUI goes first because it fills the combo item lists and wires the tab-button
			// clicks. Without it, loadSettings would have no items to pick from, and the
			// PerformClick below would have no handler to run.
			initUI();
			loadSettings();
			btnSample.PerformClick();
		}

		void btnOK_Click( object sender, EventArgs e )
		{
			// If Apply throws, Close is never reached and the dialog stays open.
			btnApply_Click( sender, e );
			Close();
		}

		void btnCancel_Click( object sender, EventArgs e )
		{
			Close();
		}

		void btnApply_Click( object sender, EventArgs e )
		{
			Fennemex.Common.SampleSettings settings = new Fennemex.Common.SampleSettings();

			settings.OutputPath = tbxSavePath.Text;
			// Convert.ToInt32 turns a null SelectedValue into 0.
			settings.LeadMode = System.Convert.ToInt32(cbxLeadMode.SelectedValue);
			settings.SamplingDuration = System.Convert.ToInt32(cbxDuration.SelectedValue);
			settings.PaceOn = System.Convert.ToInt32(cbxPace.SelectedValue);
			settings.PaceLeadIndex = System.Convert.ToInt32(cbxPaceLead.SelectedValue);
			// This direct cast throws when SelectedValue is null or is not a boxed DataCommMode.
			settings.DataCommMode = (Fennemex.Common.DataCommMode)cbxCommType.SelectedValue;
			settings.AutoDiagnose = System.Convert.ToInt32(cbxAutoDiag.SelectedValue);
			// The checkbox state is stored as 1 for checked and 0 for unchecked.
			settings.DerivateFrom10To18 = chkDerivate18.Checked ? 1 : 0;
			settings.LeadSystem = (Fennemex.Common.Tissues)cbxLeadSystem.SelectedValue;
			settings.SingleRhythm = System.Convert.ToInt32(this.cbxSingleRhythm.SelectedValue);
			settings.ThreeRhythm1 = System.Convert.ToInt32(cbxThreeRhythm1.SelectedValue);
			settings.ThreeRhythm2 = System.Convert.ToInt32(cbxThreeRhythm2.SelectedValue);
			settings.ThreeRhythm3 = System.Convert.ToInt32(cbxThreeRhythm3.SelectedValue);

			// The dialog has no controls for wave settings, so the current ones are carried over
			// unchanged.
			settings.WaveSettingInfo = (WaveSettings)_sampleSettings.WaveSettingInfo;
			Workstation.Base.EcgSample.SaveSampleSetting( settings );

			// Copying the delegate to a local makes the null check and the call use the same
			// delegate.
			var callback = OnSamplingSetup;
			if ( callback != null )
			{
				callback( settings );
			}
		}

		void btnBrowse_Click( object sender, EventArgs e )
		{
			var fd = new FolderBrowserDialog();
			// A blank or whitespace-only path falls back to a path built from resource text.
			if ( !string.IsNullOrEmpty( tbxSavePath.Text.Trim() ) )
			{
				fd.SelectedPath = tbxSavePath.Text.Trim();
			}
			else
			{
				fd.SelectedPath = PubFuns.GetAbsolutePath( GetResourceText( 2874 ), true, true );
			}

			if ( fd.ShowDialog() == DialogResult.OK )
			{
				tbxSavePath.Text = fd.SelectedPath;
			}
		}

		void initUI()
		{
			var context = new InitContext();
			context.Owner = this;

			tabControl1.SelectTab( 0 );
			tabControl1.Visible = true;
			adjustControlWidth();

			CommonFuns.InitCommboBoxItems<int>( cbxLeadMode, SysConstants.LeadModes, false );
			CommonFuns.InitCommboBoxItems<int>( cbxDuration, SysConstants.SAMPLE_DURATION, false );
			CommonFuns.InitCommboBoxItems<int>( cbxPace, SysConstants.OPEN_SWITCH, false );
			CommonFuns.InitCommboBoxItems<int>( cbxAutoDiag, SysConstants.OPEN_SWITCH, false );
			CommonFuns.InitCommboBoxItems<Tissues>( cbxLeadSystem, SysConstants.LeadSystems, false );
			CommonFuns.InitCommboBoxItems<Fennemex.Common.DataCommMode>( this.cbxCommType, SysConstants.DATA_COMM_MODE, false );

			this.cbxSingleRhythm.ValueMember = this.cbxThreeRhythm1.ValueMember = this.cbxThreeRhythm2.ValueMember = this.cbxThreeRhythm3.ValueMember = (string)GetResourceText( 2908 );
			this.cbxSingleRhythm.DisplayMember = this.cbxThreeRhythm1.DisplayMember = this.cbxThreeRhythm2.DisplayMember = this.cbxThreeRhythm3.DisplayMember = (string)GetResourceText( 2922 );
			cbxPaceLead.ValueMember = (string)GetResourceText( 2908 );
			cbxPaceLead.DisplayMember = (string)GetResourceText( 2922 );

			// Rows 4 and 5 are hidden for every device type except Device_bluetoothDaq. For that
			// device, only row 5 is hidden, and only when the magnetic interface is off.
			if ( CommonValues.EcgSettings.DeviceType != EcgDeviceType.Device_bluetoothDaq )
			{
				foreach ( Control c in tlpSample.Controls )
				{
					if ( tlpSample.GetRow( c ) == 4 || tlpSample.GetRow( c ) == 5 )
					{
						c.Visible = false;
					}
				}
			}
			else if ( !CommonValues.IsMagneticInterfaceEnabled )
			{
				foreach ( Control c in tlpSample.Controls )
				{
					if ( tlpSample.GetRow( c ) == 5 )
					{
						c.Visible = false;
					}
				}
			}

			if ( !CommonValues.IsOutputDiagResult )
			{
				foreach ( Control c in tlpSample.Controls )
				{
					if ( tlpSample.GetRow( c ) == 6 )
					{
						c.Visible = false;
					}
				}
			}

			// Each button gets its own ButtonBinding that holds the button itself, while all
			// bindings share one context.
			context.buttons = CommonFuns.RetriveSubControls<Fennemex.Component.Controls.RoundButton>( tlpTabHeader, false, false );
			foreach ( var btn in context.buttons )
			{
				var binding = new ButtonBinding();
				binding.Binder = context;
				binding.btn = btn;
				btn.Click += binding.OnTabButtonClicked;
			}

			// These handlers live on the shared context, so a lead-mode change repopulates the
			// lead systems and a lead-system change then refreshes the leads.
			cbxLeadMode.SelectedIndexChanged += context.PopulateLeadSystems;
			cbxLeadSystem.SelectedIndexChanged += context.RefreshLeads;
		}

		void adjustControlWidth()
		{
			if ( CommonValues.LanguageID == 2052 )
			{
				return;
			}

			var adjuster = new ButtonWidthAdjuster();
			var buttons = new List<Fennemex.Component.Controls.RoundButton>();
			buttons.Add( btnSample );
			buttons.Add( btnLeadSystem );

			// Both buttons are resized to the widest one. For example, widths of 80 and 95 give a
			// maxWidth of 95.
			adjuster.maxWidth = buttons.Max( btn => btn.Width );
			buttons.ForEach( adjuster.ResizeButton );

			// The tab control is made as wide as the wider of the two pages.
			tabControl1.Width = Math.Max( tabPage5.Width, tabPage7.Width );
		}
	}
}
