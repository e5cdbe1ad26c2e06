using System;
using System.Drawing;

namespace BelreNia
{
	public partial class MainForm
	{
		// 1. 폼 크기, 색상, 폼 경계 선 모양 등과 같은 폼 속성을 설정
		// 2. 폼의 Controls 컬렉션 멤버 속성으로 참조되는 모든 컨트롤(탭, 레이블, TextBox, ComboBox, RadioButton 및 Button 등)을 폼에 추가
		// 3. 모든 컨트롤을 인스턴스화(Instantiate)하고, 필요할 때마다 컨트롤의 속성을 설정
		public void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.settingsTabControl = new System.Windows.Forms.TabControl();
			this.generalTab = new System.Windows.Forms.TabPage();
			this.btPanel = new System.Windows.Forms.Panel();
			this.associationModelBox = new System.Windows.Forms.ComboBox();
			this.associationModelLabel = new System.Windows.Forms.Label();
			this.securityModeBox = new System.Windows.Forms.ComboBox();
			this.securityModeLabel = new System.Windows.Forms.Label();
			this.pinCodeBox = new System.Windows.Forms.TextBox();
			this.profileModeBox = new System.Windows.Forms.ComboBox();
			this.pinCodeLabel = new System.Windows.Forms.Label();
			this.deviceNameBox = new System.Windows.Forms.TextBox();
			this.pinCodeHintLabel = new System.Windows.Forms.Label();
			this.iOSAutoConnectBox = new System.Windows.Forms.ComboBox();
			this.pinCodeButton = new System.Windows.Forms.Button();
			this.deviceNameLabel = new System.Windows.Forms.Label();
			this.inquiryResponseBox = new System.Windows.Forms.ComboBox();
			this.iOSAutoConnectLabel = new System.Windows.Forms.Label();
			this.inquiryResponseLabel = new System.Windows.Forms.Label();
			this.profileModeLabel = new System.Windows.Forms.Label();
			this.btTitleLabel = new System.Windows.Forms.Label();
			this.usbTab = new System.Windows.Forms.TabPage();
			this.lanPanel = new System.Windows.Forms.Panel();
			this.clearSettingGroup = new System.Windows.Forms.GroupBox();
			this.lanSettingsButton = new System.Windows.Forms.Button();
			this.receiveTimeoutUnitLabel = new System.Windows.Forms.Label();
			this.dhcpTimeoutUnitLabel = new System.Windows.Forms.Label();
			this.dhcpTimeoutBox = new System.Windows.Forms.TextBox();
			this.dhcpTimeoutLabel = new System.Windows.Forms.Label();
			this.receiveTimeoutBox = new System.Windows.Forms.TextBox();
			this.saveDhcpLabel = new System.Windows.Forms.Label();
			this.receiveTimeoutLabel = new System.Windows.Forms.Label();
			this.dhcpComboBox = new System.Windows.Forms.ComboBox();
			this.lanTab = new System.Windows.Forms.TabPage();
			this.serialPanel = new System.Windows.Forms.Panel();
			this.usbSerialGroup = new System.Windows.Forms.GroupBox();
			this.inputHintLabel = new System.Windows.Forms.Label();
			this.serialHintLabel = new System.Windows.Forms.Label();
			this.inputSerialRadio = new System.Windows.Forms.RadioButton();
			this.clearSerialRadio = new System.Windows.Forms.RadioButton();
			this.currentSerialRadio = new System.Windows.Forms.RadioButton();
			this.printerSerialRadio = new System.Windows.Forms.RadioButton();
			this.inputSerialPanel = new System.Windows.Forms.Panel();
			this.versionLabel = new System.Windows.Forms.Label();
			this.modelLabel = new System.Windows.Forms.Label();
			this.inputSerialTextBox = new System.Windows.Forms.TextBox();
			this.serialTab = new System.Windows.Forms.TabPage();
			this.connectionPanel = new System.Windows.Forms.Panel();
			this.parityHintLabel = new System.Windows.Forms.Label();
			this.noteLabel = new System.Windows.Forms.Label();
			this.deviceNameHintLabel = new System.Windows.Forms.Label();
			this.baudRateHintLabel = new System.Windows.Forms.Label();
			this.busyThresholdComboBox = new System.Windows.Forms.ComboBox();
			this.busyThresholdLabel = new System.Windows.Forms.Label();
			this.busyConditionsComboBox = new System.Windows.Forms.ComboBox();
			this.parityComboBox = new System.Windows.Forms.ComboBox();
			this.baudRateLabel = new System.Windows.Forms.Label();
			this.baudRateComboBox = new System.Windows.Forms.ComboBox();
			this.busyConditionsLabel = new System.Windows.Forms.Label();
			this.breakComboBox = new System.Windows.Forms.ComboBox();
			this.flowControlLabel = new System.Windows.Forms.Label();
			this.hostBusyComboBox = new System.Windows.Forms.ComboBox();
			this.printerBusyLabel = new System.Windows.Forms.Label();
			this.printerBusyComboBox = new System.Windows.Forms.ComboBox();
			this.hostBusyLabel = new System.Windows.Forms.Label();
			this.flowControlComboBox = new System.Windows.Forms.ComboBox();
			this.breakLabel = new System.Windows.Forms.Label();
			this.parityLabel = new System.Windows.Forms.Label();
			this.applyButton = new System.Windows.Forms.Button();
			this.defaultsButton = new System.Windows.Forms.Button();
			this.readButton = new System.Windows.Forms.Button();
			this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.exitMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.languageMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.portComboBox = new System.Windows.Forms.ComboBox();
			this.serialNumberLabel = new System.Windows.Forms.Label();
			this.loadButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.reloadButton = new System.Windows.Forms.Button();

			this.settingsTabControl.SuspendLayout();
			this.generalTab.SuspendLayout();
			this.btPanel.SuspendLayout();
			this.usbTab.SuspendLayout();
			this.lanPanel.SuspendLayout();
			this.clearSettingGroup.SuspendLayout();
			this.lanTab.SuspendLayout();
			this.serialPanel.SuspendLayout();
			this.usbSerialGroup.SuspendLayout();
			this.inputSerialPanel.SuspendLayout();
			this.serialTab.SuspendLayout();
			this.connectionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// settingsTabControl
			// 
			this.settingsTabControl.Controls.Add(this.generalTab);
			this.settingsTabControl.Controls.Add(this.usbTab);
			this.settingsTabControl.Controls.Add(this.lanTab);
			this.settingsTabControl.Controls.Add(this.serialTab);
			resources.ApplyResources(this.settingsTabControl, ControlNames.Strings.Get(3564));
			this.settingsTabControl.Name = ControlNames.Strings.Get(3564);
			this.settingsTabControl.SelectedIndex = 0;
			this.settingsTabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			// 
			// generalTab
			// 
			this.generalTab.Controls.Add(this.btPanel);
			resources.ApplyResources(this.generalTab, ControlNames.Strings.Get(3590));
			this.generalTab.Name = ControlNames.Strings.Get(3590);
			this.generalTab.UseVisualStyleBackColor = true;
			// 
			// btPanel
			// 
			this.btPanel.Controls.Add(this.associationModelBox);
			this.btPanel.Controls.Add(this.associationModelLabel);
			this.btPanel.Controls.Add(this.securityModeBox);
			this.btPanel.Controls.Add(this.securityModeLabel);
			this.btPanel.Controls.Add(this.pinCodeBox);
			this.btPanel.Controls.Add(this.profileModeBox);
			this.btPanel.Controls.Add(this.pinCodeLabel);
			this.btPanel.Controls.Add(this.deviceNameBox);
			this.btPanel.Controls.Add(this.pinCodeHintLabel);
			this.btPanel.Controls.Add(this.iOSAutoConnectBox);
			this.btPanel.Controls.Add(this.pinCodeButton);
			this.btPanel.Controls.Add(this.deviceNameLabel);
			this.btPanel.Controls.Add(this.inquiryResponseBox);
			this.btPanel.Controls.Add(this.iOSAutoConnectLabel);
			this.btPanel.Controls.Add(this.inquiryResponseLabel);
			this.btPanel.Controls.Add(this.profileModeLabel);
			this.btPanel.Controls.Add(this.btTitleLabel);
			resources.ApplyResources(this.btPanel, ControlNames.Strings.Get(3610));
			this.btPanel.Name = ControlNames.Strings.Get(3610);
			// 
			// associationModelBox
			// 
			this.associationModelBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.associationModelBox.FormattingEnabled = true;
			resources.ApplyResources(this.associationModelBox, ControlNames.Strings.Get(3630));
			this.associationModelBox.Name = ControlNames.Strings.Get(3630);
			this.associationModelBox.SelectedIndexChanged += new System.EventHandler(this.OnAssociationModelChanged);
			// 
			// associationModelLabel
			// 
			resources.ApplyResources(this.associationModelLabel, ControlNames.Strings.Get(3674));
			this.associationModelLabel.Name = ControlNames.Strings.Get(3674);
			// 
			// securityModeBox
			// 
			this.securityModeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.securityModeBox.FormattingEnabled = true;
			resources.ApplyResources(this.securityModeBox, ControlNames.Strings.Get(3718));
			this.securityModeBox.Name = ControlNames.Strings.Get(3718);
			this.securityModeBox.SelectedIndexChanged += new System.EventHandler(this.OnSecurityModeChanged);
			// 
			// securityModeLabel
			// 
			resources.ApplyResources(this.securityModeLabel, ControlNames.Strings.Get(3754));
			this.securityModeLabel.Name = ControlNames.Strings.Get(3754);
			// 
			// pinCodeBox
			// 
			resources.ApplyResources(this.pinCodeBox, ControlNames.Strings.Get(3790));
			this.pinCodeBox.Name = ControlNames.Strings.Get(3790);
			this.pinCodeBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnPinCodeKeyPress);
			// 
			// profileModeBox
			// 
			this.profileModeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.profileModeBox.FormattingEnabled = true;
			resources.ApplyResources(this.profileModeBox, ControlNames.Strings.Get(3816));
			this.profileModeBox.Name = ControlNames.Strings.Get(3816);
			this.profileModeBox.SelectedIndexChanged += new System.EventHandler(this.OnProfileModeChanged);
			// 
			// pinCodeLabel
			// 
			resources.ApplyResources(this.pinCodeLabel, ControlNames.Strings.Get(3850));
			this.pinCodeLabel.Name = ControlNames.Strings.Get(3850);
			// 
			// deviceNameBox
			// 
			resources.ApplyResources(this.deviceNameBox, ControlNames.Strings.Get(3876));
			this.deviceNameBox.Name = ControlNames.Strings.Get(3876);
			this.deviceNameBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnDeviceNameKeyPress);
			// 
			// pinCodeHintLabel
			// 
			resources.ApplyResources(this.pinCodeHintLabel, ControlNames.Strings.Get(3914));
			this.pinCodeHintLabel.Name = ControlNames.Strings.Get(3914);
			// 
			// iOSAutoConnectBox
			// 
			this.iOSAutoConnectBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.iOSAutoConnectBox.FormattingEnabled = true;
			resources.ApplyResources(this.iOSAutoConnectBox, ControlNames.Strings.Get(3948));
			this.iOSAutoConnectBox.Name = ControlNames.Strings.Get(3948);
			this.iOSAutoConnectBox.SelectedIndexChanged += new System.EventHandler(this.OnIOSAutoConnectChanged);
			// 
			// pinCodeButton
			// 
			resources.ApplyResources(this.pinCodeButton, ControlNames.Strings.Get(3994));
			this.pinCodeButton.Name = ControlNames.Strings.Get(3994);
			this.pinCodeButton.UseVisualStyleBackColor = true;
			this.pinCodeButton.Click += new System.EventHandler(this.OnPinCodeClick);
			// 
			// deviceNameLabel
			// 
			resources.ApplyResources(this.deviceNameLabel, ControlNames.Strings.Get(4026));
			this.deviceNameLabel.Name = ControlNames.Strings.Get(4026);
			// 
			// inquiryResponseBox
			// 
			this.inquiryResponseBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.inquiryResponseBox.FormattingEnabled = true;
			resources.ApplyResources(this.inquiryResponseBox, ControlNames.Strings.Get(4070));
			this.inquiryResponseBox.Name = ControlNames.Strings.Get(4070);
			this.inquiryResponseBox.SelectedIndexChanged += new System.EventHandler(this.OnInquiryResponseChanged);
			// 
			// iOSAutoConnectLabel
			// 
			resources.ApplyResources(this.iOSAutoConnectLabel, ControlNames.Strings.Get(4112));
			this.iOSAutoConnectLabel.Name = ControlNames.Strings.Get(4112);
			// 
			// inquiryResponseLabel
			// 
			resources.ApplyResources(this.inquiryResponseLabel, ControlNames.Strings.Get(4158));
			this.inquiryResponseLabel.Name = ControlNames.Strings.Get(4158);
			// 
			// profileModeLabel
			// 
			resources.ApplyResources(this.profileModeLabel, ControlNames.Strings.Get(4200));
			this.profileModeLabel.Name = ControlNames.Strings.Get(4200);
			// 
			// btTitleLabel
			// 
			resources.ApplyResources(this.btTitleLabel, ControlNames.Strings.Get(4234));
			this.btTitleLabel.Name = ControlNames.Strings.Get(4234);
			// 
			// usbTab
			// 
			this.usbTab.Controls.Add(this.lanPanel);
			resources.ApplyResources(this.usbTab, ControlNames.Strings.Get(4272));
			this.usbTab.Name = ControlNames.Strings.Get(4272);
			this.usbTab.UseVisualStyleBackColor = true;
			// 
			// lanPanel
			// 
			this.lanPanel.Controls.Add(this.clearSettingGroup);
			this.lanPanel.Controls.Add(this.receiveTimeoutUnitLabel);
			this.lanPanel.Controls.Add(this.dhcpTimeoutUnitLabel);
			this.lanPanel.Controls.Add(this.dhcpTimeoutBox);
			this.lanPanel.Controls.Add(this.dhcpTimeoutLabel);
			this.lanPanel.Controls.Add(this.receiveTimeoutBox);
			this.lanPanel.Controls.Add(this.saveDhcpLabel);
			this.lanPanel.Controls.Add(this.receiveTimeoutLabel);
			this.lanPanel.Controls.Add(this.dhcpComboBox);
			resources.ApplyResources(this.lanPanel, ControlNames.Strings.Get(4292));
			this.lanPanel.Name = ControlNames.Strings.Get(4292);
			// 
			// clearSettingGroup
			// 
			this.clearSettingGroup.Controls.Add(this.lanSettingsButton);
			resources.ApplyResources(this.clearSettingGroup, ControlNames.Strings.Get(4314));
			this.clearSettingGroup.Name = ControlNames.Strings.Get(4314);
			this.clearSettingGroup.TabStop = false;
			// 
			// lanSettingsButton
			// 
			resources.ApplyResources(this.lanSettingsButton, ControlNames.Strings.Get(4350));
			this.lanSettingsButton.Name = ControlNames.Strings.Get(4350);
			this.lanSettingsButton.UseVisualStyleBackColor = true;
			this.lanSettingsButton.Click += new System.EventHandler(this.OnOpenBrowserClick);
			// 
			// receiveTimeoutUnitLabel
			// 
			resources.ApplyResources(this.receiveTimeoutUnitLabel, ControlNames.Strings.Get(4386));
			this.receiveTimeoutUnitLabel.Name = ControlNames.Strings.Get(4386);
			// 
			// dhcpTimeoutUnitLabel
			// 
			resources.ApplyResources(this.dhcpTimeoutUnitLabel, ControlNames.Strings.Get(4434));
			this.dhcpTimeoutUnitLabel.Name = ControlNames.Strings.Get(4434);
			// 
			// dhcpTimeoutBox
			// 
			resources.ApplyResources(this.dhcpTimeoutBox, ControlNames.Strings.Get(4476));
			this.dhcpTimeoutBox.Name = ControlNames.Strings.Get(4476);
			this.dhcpTimeoutBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnDhcpTimeoutKeyPress);
			// 
			// dhcpTimeoutLabel
			// 
			resources.ApplyResources(this.dhcpTimeoutLabel, ControlNames.Strings.Get(4510));
			this.dhcpTimeoutLabel.Name = ControlNames.Strings.Get(4510);
			// 
			// receiveTimeoutBox
			// 
			resources.ApplyResources(this.receiveTimeoutBox, ControlNames.Strings.Get(4544));
			this.receiveTimeoutBox.Name = ControlNames.Strings.Get(4544);
			this.receiveTimeoutBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnReceiveTimeoutKeyPress);
			// 
			// saveDhcpLabel
			// 
			resources.ApplyResources(this.saveDhcpLabel, ControlNames.Strings.Get(4584));
			this.saveDhcpLabel.Name = ControlNames.Strings.Get(4584);
			// 
			// receiveTimeoutLabel
			// 
			resources.ApplyResources(this.receiveTimeoutLabel, ControlNames.Strings.Get(4620));
			this.receiveTimeoutLabel.Name = ControlNames.Strings.Get(4620);
			// 
			// dhcpComboBox
			// 
			this.dhcpComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dhcpComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.dhcpComboBox, ControlNames.Strings.Get(4660));
			this.dhcpComboBox.Name = ControlNames.Strings.Get(4660);
			this.dhcpComboBox.SelectedIndexChanged += new System.EventHandler(this.OnDhcpChanged);
			// 
			// lanTab
			// 
			this.lanTab.Controls.Add(this.serialPanel);
			resources.ApplyResources(this.lanTab, ControlNames.Strings.Get(4696));
			this.lanTab.Name = ControlNames.Strings.Get(4696);
			this.lanTab.UseVisualStyleBackColor = true;
			// 
			// serialPanel
			// 
			this.serialPanel.Controls.Add(this.usbSerialGroup);
			resources.ApplyResources(this.serialPanel, ControlNames.Strings.Get(4716));
			this.serialPanel.Name = ControlNames.Strings.Get(4716);
			// 
			// usbSerialGroup
			// 
			this.usbSerialGroup.Controls.Add(this.inputHintLabel);
			this.usbSerialGroup.Controls.Add(this.serialHintLabel);
			this.usbSerialGroup.Controls.Add(this.inputSerialRadio);
			this.usbSerialGroup.Controls.Add(this.clearSerialRadio);
			this.usbSerialGroup.Controls.Add(this.currentSerialRadio);
			this.usbSerialGroup.Controls.Add(this.printerSerialRadio);
			this.usbSerialGroup.Controls.Add(this.inputSerialPanel);
			resources.ApplyResources(this.usbSerialGroup, ControlNames.Strings.Get(4738));
			this.usbSerialGroup.Name = ControlNames.Strings.Get(4738);
			this.usbSerialGroup.TabStop = false;
			// 
			// inputHintLabel
			// 
			resources.ApplyResources(this.inputHintLabel, ControlNames.Strings.Get(4764));
			this.inputHintLabel.Name = ControlNames.Strings.Get(4764);
			// 
			// serialHintLabel
			// 
			resources.ApplyResources(this.serialHintLabel, ControlNames.Strings.Get(4820));
			this.serialHintLabel.Name = ControlNames.Strings.Get(4820);
			// 
			// inputSerialRadio
			// 
			resources.ApplyResources(this.inputSerialRadio, ControlNames.Strings.Get(4864));
			this.inputSerialRadio.Name = ControlNames.Strings.Get(4864);
			this.inputSerialRadio.TabStop = true;
			this.inputSerialRadio.Tag = ControlNames.Strings.Get(4890);
			this.inputSerialRadio.UseVisualStyleBackColor = true;
			this.inputSerialRadio.CheckedChanged += new System.EventHandler(this.OnInputSerialRadioChanged);
			// 
			// clearSerialRadio
			// 
			resources.ApplyResources(this.clearSerialRadio, ControlNames.Strings.Get(4896));
			this.clearSerialRadio.Name = ControlNames.Strings.Get(4896);
			this.clearSerialRadio.TabStop = true;
			this.clearSerialRadio.Tag = ControlNames.Strings.Get(4922);
			this.clearSerialRadio.UseVisualStyleBackColor = true;
			this.clearSerialRadio.CheckedChanged += new System.EventHandler(this.OnClearSerialRadioChanged);
			// 
			// currentSerialRadio
			// 
			resources.ApplyResources(this.currentSerialRadio, ControlNames.Strings.Get(4928));
			this.currentSerialRadio.Name = ControlNames.Strings.Get(4928);
			this.currentSerialRadio.TabStop = true;
			this.currentSerialRadio.Tag = ControlNames.Strings.Get(458);
			this.currentSerialRadio.UseVisualStyleBackColor = true;
			this.currentSerialRadio.CheckedChanged += new System.EventHandler(this.OnCurrentSerialRadioChanged);
			// 
			// printerSerialRadio
			// 
			resources.ApplyResources(this.printerSerialRadio, ControlNames.Strings.Get(4958));
			this.printerSerialRadio.Name = ControlNames.Strings.Get(4958);
			this.printerSerialRadio.TabStop = true;
			this.printerSerialRadio.Tag = ControlNames.Strings.Get(5000);
			this.printerSerialRadio.UseVisualStyleBackColor = true;
			this.printerSerialRadio.CheckedChanged += new System.EventHandler(this.OnPrinterSerialRadioChanged);
			// 
			// inputSerialPanel
			// 
			this.inputSerialPanel.Controls.Add(this.versionLabel);
			this.inputSerialPanel.Controls.Add(this.modelLabel);
			this.inputSerialPanel.Controls.Add(this.inputSerialTextBox);
			resources.ApplyResources(this.inputSerialPanel, ControlNames.Strings.Get(5006));
			this.inputSerialPanel.Name = ControlNames.Strings.Get(5006);
			// 
			// versionLabel
			// 
			resources.ApplyResources(this.versionLabel, ControlNames.Strings.Get(5060));
			this.versionLabel.Name = ControlNames.Strings.Get(5060);
			// 
			// modelLabel
			// 
			resources.ApplyResources(this.modelLabel, ControlNames.Strings.Get(5092));
			this.modelLabel.Name = ControlNames.Strings.Get(5092);
			// 
			// inputSerialTextBox
			// 
			resources.ApplyResources(this.inputSerialTextBox, ControlNames.Strings.Get(5110));
			this.inputSerialTextBox.Name = ControlNames.Strings.Get(5110);
			this.inputSerialTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnInputSerialKeyPress);
			// 
			// serialTab
			// 
			this.serialTab.Controls.Add(this.connectionPanel);
			resources.ApplyResources(this.serialTab, ControlNames.Strings.Get(5160));
			this.serialTab.Name = ControlNames.Strings.Get(5160);
			this.serialTab.UseVisualStyleBackColor = true;
			// 
			// connectionPanel
			// 
			this.connectionPanel.Controls.Add(this.parityHintLabel);
			this.connectionPanel.Controls.Add(this.baudRateHintLabel);
			this.connectionPanel.Controls.Add(this.busyThresholdComboBox);
			this.connectionPanel.Controls.Add(this.busyThresholdLabel);
			this.connectionPanel.Controls.Add(this.busyConditionsComboBox);
			this.connectionPanel.Controls.Add(this.parityComboBox);
			this.connectionPanel.Controls.Add(this.baudRateLabel);
			this.connectionPanel.Controls.Add(this.baudRateComboBox);
			this.connectionPanel.Controls.Add(this.busyConditionsLabel);
			this.connectionPanel.Controls.Add(this.breakComboBox);
			this.connectionPanel.Controls.Add(this.flowControlLabel);
			this.connectionPanel.Controls.Add(this.hostBusyComboBox);
			this.connectionPanel.Controls.Add(this.printerBusyLabel);
			this.connectionPanel.Controls.Add(this.printerBusyComboBox);
			this.connectionPanel.Controls.Add(this.hostBusyLabel);
			this.connectionPanel.Controls.Add(this.flowControlComboBox);
			this.connectionPanel.Controls.Add(this.breakLabel);
			this.connectionPanel.Controls.Add(this.parityLabel);
			resources.ApplyResources(this.connectionPanel, ControlNames.Strings.Get(5180));
			this.connectionPanel.Name = ControlNames.Strings.Get(5180);
			// 
			// parityHintLabel
			// 
			resources.ApplyResources(this.parityHintLabel, ControlNames.Strings.Get(5208));
			this.parityHintLabel.Name = ControlNames.Strings.Get(5208);
			// 
			// baudRateHintLabel
			// 
			resources.ApplyResources(this.baudRateHintLabel, ControlNames.Strings.Get(5244));
			this.baudRateHintLabel.Name = ControlNames.Strings.Get(5244);
			// 
			// busyThresholdComboBox
			// 
			this.busyThresholdComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.busyThresholdComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.busyThresholdComboBox, ControlNames.Strings.Get(5284));
			this.busyThresholdComboBox.Name = ControlNames.Strings.Get(5284);
			this.busyThresholdComboBox.SelectedIndexChanged += new System.EventHandler(this.OnBusyThresholdChanged);
			// 
			// busyThresholdLabel
			// 
			resources.ApplyResources(this.busyThresholdLabel, ControlNames.Strings.Get(5322));
			this.busyThresholdLabel.Name = ControlNames.Strings.Get(5322);
			// 
			// busyConditionsComboBox
			// 
			this.busyConditionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.busyConditionsComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.busyConditionsComboBox, ControlNames.Strings.Get(5360));
			this.busyConditionsComboBox.Name = ControlNames.Strings.Get(5360);
			this.busyConditionsComboBox.SelectedIndexChanged += new System.EventHandler(this.OnBusyConditionsChanged);
			// 
			// parityComboBox
			// 
			this.parityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.parityComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.parityComboBox, ControlNames.Strings.Get(5400));
			this.parityComboBox.Name = ControlNames.Strings.Get(5400);
			this.parityComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParityChanged);
			// 
			// baudRateLabel
			// 
			resources.ApplyResources(this.baudRateLabel, ControlNames.Strings.Get(5424));
			this.baudRateLabel.Name = ControlNames.Strings.Get(5424);
			// 
			// baudRateComboBox
			// 
			this.baudRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.baudRateComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.baudRateComboBox, ControlNames.Strings.Get(5452));
			this.baudRateComboBox.Name = ControlNames.Strings.Get(5452);
			this.baudRateComboBox.SelectedIndexChanged += new System.EventHandler(this.OnBaudRateChanged);
			// 
			// busyConditionsLabel
			// 
			resources.ApplyResources(this.busyConditionsLabel, ControlNames.Strings.Get(5480));
			this.busyConditionsLabel.Name = ControlNames.Strings.Get(5480);
			// 
			// breakComboBox
			// 
			this.breakComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.breakComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.breakComboBox, ControlNames.Strings.Get(5520));
			this.breakComboBox.Name = ControlNames.Strings.Get(5520);
			this.breakComboBox.SelectedIndexChanged += new System.EventHandler(this.OnBreakChanged);
			// 
			// flowControlLabel
			// 
			resources.ApplyResources(this.flowControlLabel, ControlNames.Strings.Get(5542));
			this.flowControlLabel.Name = ControlNames.Strings.Get(5542);
			// 
			// hostBusyComboBox
			// 
			this.hostBusyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.hostBusyComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.hostBusyComboBox, ControlNames.Strings.Get(5576));
			this.hostBusyComboBox.Name = ControlNames.Strings.Get(5576);
			this.hostBusyComboBox.SelectedIndexChanged += new System.EventHandler(this.OnHostBusyChanged);
			// 
			// printerBusyLabel
			// 
			resources.ApplyResources(this.printerBusyLabel, ControlNames.Strings.Get(5604));
			this.printerBusyLabel.Name = ControlNames.Strings.Get(5604);
			// 
			// printerBusyComboBox
			// 
			this.printerBusyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.printerBusyComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.printerBusyComboBox, ControlNames.Strings.Get(5638));
			this.printerBusyComboBox.Name = ControlNames.Strings.Get(5638);
			this.printerBusyComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPrinterBusyChanged);
			// 
			// hostBusyLabel
			// 
			resources.ApplyResources(this.hostBusyLabel, ControlNames.Strings.Get(5672));
			this.hostBusyLabel.Name = ControlNames.Strings.Get(5672);
			// 
			// flowControlComboBox
			// 
			this.flowControlComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flowControlComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.flowControlComboBox, ControlNames.Strings.Get(5700));
			this.flowControlComboBox.Name = ControlNames.Strings.Get(5700);
			this.flowControlComboBox.SelectedIndexChanged += new System.EventHandler(this.OnFlowControlChanged);
			// 
			// breakLabel
			// 
			resources.ApplyResources(this.breakLabel, ControlNames.Strings.Get(5734));
			this.breakLabel.Name = ControlNames.Strings.Get(5734);
			// 
			// parityLabel
			// 
			resources.ApplyResources(this.parityLabel, ControlNames.Strings.Get(5756));
			this.parityLabel.Name = ControlNames.Strings.Get(5756);
			// 
			// applyButton
			// 
			resources.ApplyResources(this.applyButton, ControlNames.Strings.Get(5780));
			this.applyButton.Name = ControlNames.Strings.Get(5780);
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += new System.EventHandler(this.OnApplyClick);
			// 
			// defaultsButton
			// 
			resources.ApplyResources(this.defaultsButton, ControlNames.Strings.Get(5802));
			this.defaultsButton.Name = ControlNames.Strings.Get(5802);
			this.defaultsButton.UseVisualStyleBackColor = true;
			this.defaultsButton.Click += new System.EventHandler(this.OnDefaultsClick);
			// 
			// readButton
			// 
			resources.ApplyResources(this.readButton, ControlNames.Strings.Get(5828));
			this.readButton.Name = ControlNames.Strings.Get(5828);
			this.readButton.UseVisualStyleBackColor = true;
			this.readButton.Click += new System.EventHandler(this.OnReadClick);
			// 
			// helpMenu
			// 
			this.helpMenu.Name = ControlNames.Strings.Get(5848);
			resources.ApplyResources(this.helpMenu, ControlNames.Strings.Get(5848));
			// 
			// exitMenu
			// 
			this.exitMenu.Name = ControlNames.Strings.Get(5894);
			resources.ApplyResources(this.exitMenu, ControlNames.Strings.Get(5894));
			// 
			// aboutMenu
			// 
			this.aboutMenu.Name = ControlNames.Strings.Get(5952);
			resources.ApplyResources(this.aboutMenu, ControlNames.Strings.Get(5952));
			// 
			// languageMenu
			// 
			this.languageMenu.Name = ControlNames.Strings.Get(5998);
			resources.ApplyResources(this.languageMenu, ControlNames.Strings.Get(5998));
			// 
			// fileMenu
			// 
			this.fileMenu.Name = ControlNames.Strings.Get(6044);
			resources.ApplyResources(this.fileMenu, ControlNames.Strings.Get(6044));
			// 
			// portComboBox
			// 
			this.portComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.portComboBox.DropDownWidth = 400;
			this.portComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.portComboBox, ControlNames.Strings.Get(6092));
			this.portComboBox.Name = ControlNames.Strings.Get(6092);
			this.portComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPortChanged);
			// 
			// serialNumberLabel
			// 
			resources.ApplyResources(this.serialNumberLabel, ControlNames.Strings.Get(6120));
			this.serialNumberLabel.Name = ControlNames.Strings.Get(6120);
			// 
			// loadButton
			// 
			resources.ApplyResources(this.loadButton, ControlNames.Strings.Get(6172));
			this.loadButton.Name = ControlNames.Strings.Get(6172);
			this.loadButton.UseVisualStyleBackColor = true;
			this.loadButton.Click += new System.EventHandler(this.OnLoadClick);
			// 
			// saveButton
			// 
			resources.ApplyResources(this.saveButton, ControlNames.Strings.Get(6200));
			this.saveButton.Name = ControlNames.Strings.Get(6200);
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.OnSaveClick);
			// 
			// reloadButton
			// 
			resources.ApplyResources(this.reloadButton, ControlNames.Strings.Get(6228));
			this.reloadButton.Name = ControlNames.Strings.Get(6228);
			this.reloadButton.UseVisualStyleBackColor = true;
			this.reloadButton.Click += new System.EventHandler(this.OnReloadClick);

			// 
			// MainForm
			// 
			resources.ApplyResources(this, ControlNames.Strings.Get(6254));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.reloadButton);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.loadButton);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.settingsTabControl);
			this.Controls.Add(this.defaultsButton);
			this.Controls.Add(this.serialNumberLabel);
			this.Controls.Add(this.readButton);
			this.Controls.Add(this.portComboBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = ControlNames.Strings.Get(6268);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.settingsTabControl.ResumeLayout(false);
			this.generalTab.ResumeLayout(false);
			this.btPanel.ResumeLayout(false);
			this.btPanel.PerformLayout();
			this.usbTab.ResumeLayout(false);
			this.lanPanel.ResumeLayout(false);
			this.lanPanel.PerformLayout();
			this.clearSettingGroup.ResumeLayout(false);
			this.lanTab.ResumeLayout(false);
			this.serialPanel.ResumeLayout(false);
			this.usbSerialGroup.ResumeLayout(false);
			this.usbSerialGroup.PerformLayout();
			this.inputSerialPanel.ResumeLayout(false);
			this.inputSerialPanel.PerformLayout();
			this.serialTab.ResumeLayout(false);
			this.connectionPanel.ResumeLayout(false);
			this.connectionPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
