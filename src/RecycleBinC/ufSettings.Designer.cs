using System.Windows.Forms;
using System.Drawing;


namespace RecycleBinC {
public partial class ufSettings:Form {
  /// <summary>
  /// Builds every control, suspending layout until all properties are set.
  /// </summary>
  void InitializeComponent() {
    components = new System.ComponentModel.Container();
    btOK = new System.Windows.Forms.Button();
    btCancel = new System.Windows.Forms.Button();
    grDriveMode = new System.Windows.Forms.GroupBox();
    rbDriveExcl = new System.Windows.Forms.RadioButton();
    rbDriveAll = new System.Windows.Forms.RadioButton();
    rbDriveSpec = new System.Windows.Forms.RadioButton();
    tbDrive = new System.Windows.Forms.TextBox();
    laDrive = new System.Windows.Forms.Label();
    cxBinEach = new System.Windows.Forms.CheckBox();
    cxReportFail = new System.Windows.Forms.CheckBox();
    cmSizeFmt = new System.Windows.Forms.ComboBox();
    laSizeFormat = new System.Windows.Forms.Label();
    cxMenuShallow = new System.Windows.Forms.CheckBox();
    cmDateFormat = new System.Windows.Forms.ComboBox();
    laDateFormat = new System.Windows.Forms.Label();
    cmSizeDigit = new System.Windows.Forms.ComboBox();
    laSizeDigit = new System.Windows.Forms.Label();
    cmDateDigit = new System.Windows.Forms.ComboBox();
    laDateDigit = new System.Windows.Forms.Label();
    tbMenuObject = new System.Windows.Forms.TextBox();
    ttTooltip = new System.Windows.Forms.ToolTip(components);
    cxShowRemain = new System.Windows.Forms.CheckBox();
    cxMenuAll = new System.Windows.Forms.CheckBox();
    cxInfoBorder = new System.Windows.Forms.CheckBox();
    cxFreeSpace = new System.Windows.Forms.CheckBox();
    cxAlignRight = new System.Windows.Forms.CheckBox();
    btInfoColor = new System.Windows.Forms.Button();
    cxHere = new System.Windows.Forms.CheckBox();
    cxNewOld = new System.Windows.Forms.CheckBox();
    cxInfoDesktop = new System.Windows.Forms.CheckBox();
    cxDivTen = new System.Windows.Forms.CheckBox();
    laMenuObject = new System.Windows.Forms.Label();
    cmFreeIconSize = new System.Windows.Forms.ComboBox();
    laFreeIconSize = new System.Windows.Forms.Label();
    cxPriorityUse = new System.Windows.Forms.CheckBox();
    cxExistOld = new System.Windows.Forms.CheckBox();
    tbExistOld = new System.Windows.Forms.TextBox();
    laExistOld = new System.Windows.Forms.Label();
    cxMenuWithSize = new System.Windows.Forms.CheckBox();
    tcSettings = new System.Windows.Forms.TabControl();
    tpGeneral = new System.Windows.Forms.TabPage();
    grExist = new System.Windows.Forms.GroupBox();
    tbExistFree = new System.Windows.Forms.TextBox();
    btExistFree = new System.Windows.Forms.Button();
    btExistOld = new System.Windows.Forms.Button();
    cxExistFree = new System.Windows.Forms.CheckBox();
    laExistFree = new System.Windows.Forms.Label();
    laExistSmall = new System.Windows.Forms.Label();
    tbExistSmall = new System.Windows.Forms.TextBox();
    cxExistSmall = new System.Windows.Forms.CheckBox();
    btExistSmall = new System.Windows.Forms.Button();
    cxAutoTransp = new System.Windows.Forms.CheckBox();
    cxFreeIconBottomMost = new System.Windows.Forms.CheckBox();
    cxFreeIconTopMost = new System.Windows.Forms.CheckBox();
    laFreeIconNotEmpty = new System.Windows.Forms.Label();
    laIconNotEmpty = new System.Windows.Forms.Label();
    laFreeIconEmpty = new System.Windows.Forms.Label();
    cxFreeIcon = new System.Windows.Forms.CheckBox();
    cmFreeIconEmpty = new System.Windows.Forms.ComboBox();
    laIconEmpty = new System.Windows.Forms.Label();
    cmFreeIconNotEmpty = new System.Windows.Forms.ComboBox();
    cmIconEmpty = new System.Windows.Forms.ComboBox();
    cmIconNotEmpty = new System.Windows.Forms.ComboBox();
    cxShowSize = new System.Windows.Forms.CheckBox();
    cxIcon = new System.Windows.Forms.CheckBox();
    tpIcon = new System.Windows.Forms.TabPage();
    laClick = new System.Windows.Forms.Label();
    cmClickButton = new System.Windows.Forms.ComboBox();
    cmClick = new System.Windows.Forms.ComboBox();
    grFreeIconNum = new System.Windows.Forms.GroupBox();
    nudEdgeSoftness = new System.Windows.Forms.NumericUpDown();
    nudEdgeDistance = new System.Windows.Forms.NumericUpDown();
    btEdgeColor = new System.Windows.Forms.Button();
    cxEdge = new System.Windows.Forms.CheckBox();
    laFreeIconNum = new System.Windows.Forms.Label();
    cxFreeIconDivTen = new System.Windows.Forms.CheckBox();
    btFreeFontMany = new System.Windows.Forms.Button();
    laFreeFontMany = new System.Windows.Forms.Label();
    cmFreeIconNum = new System.Windows.Forms.ComboBox();
    btFreeIconColor = new System.Windows.Forms.Button();
    btFreeFont = new System.Windows.Forms.Button();
    btFreeIconManyColor = new System.Windows.Forms.Button();
    laFreeFont = new System.Windows.Forms.Label();
    tbFreeIconMany = new System.Windows.Forms.TextBox();
    laFreeIconManyText = new System.Windows.Forms.Label();
    laFreeIconMany = new System.Windows.Forms.Label();
    nudFreeIconMany = new System.Windows.Forms.NumericUpDown();
    laEdgeSoftness = new System.Windows.Forms.Label();
    laEdgeDistance = new System.Windows.Forms.Label();
    cxEdgeColor = new System.Windows.Forms.CheckBox();
    grIconNum = new System.Windows.Forms.GroupBox();
    laIconNum = new System.Windows.Forms.Label();
    btIconFontMany = new System.Windows.Forms.Button();
    laIconFontMany = new System.Windows.Forms.Label();
    btIconColor = new System.Windows.Forms.Button();
    laIconMany = new System.Windows.Forms.Label();
    btIconFont = new System.Windows.Forms.Button();
    laIconFont = new System.Windows.Forms.Label();
    tbIconMany = new System.Windows.Forms.TextBox();
    btIconManyColor = new System.Windows.Forms.Button();
    nudIconMany = new System.Windows.Forms.NumericUpDown();
    laIconManyText = new System.Windows.Forms.Label();
    cmIconNum = new System.Windows.Forms.ComboBox();
    laDivTenStyle = new System.Windows.Forms.Label();
    cxDivTenStrikeout = new System.Windows.Forms.CheckBox();
    cxDivTenUnderline = new System.Windows.Forms.CheckBox();
    cxDivTenItalic = new System.Windows.Forms.CheckBox();
    cxDivTenBold = new System.Windows.Forms.CheckBox();
    tpInfo = new System.Windows.Forms.TabPage();
    cxInfoBottomMost = new System.Windows.Forms.CheckBox();
    cxInfoTopMost = new System.Windows.Forms.CheckBox();
    laInfoTt = new System.Windows.Forms.Label();
    cxPercent = new System.Windows.Forms.CheckBox();
    cxLineEnd = new System.Windows.Forms.CheckBox();
    btTextDefault = new System.Windows.Forms.Button();
    tbText = new System.Windows.Forms.TextBox();
    laText = new System.Windows.Forms.Label();
    cmText = new System.Windows.Forms.ComboBox();
    laInfoClick = new System.Windows.Forms.Label();
    cmInfoClickBt = new System.Windows.Forms.ComboBox();
    cmInfoClick = new System.Windows.Forms.ComboBox();
    label4 = new System.Windows.Forms.Label();
    btInfoFont = new System.Windows.Forms.Button();
    cmInfoPos = new System.Windows.Forms.ComboBox();
    laInfoPos = new System.Windows.Forms.Label();
    nudInfoPosX = new System.Windows.Forms.NumericUpDown();
    nudInfoPosY = new System.Windows.Forms.NumericUpDown();
    laInfoPosX = new System.Windows.Forms.Label();
    laInfoPosY = new System.Windows.Forms.Label();
    label5 = new System.Windows.Forms.Label();
    cmSpaceFmt = new System.Windows.Forms.ComboBox();
    cmSpaceDigit = new System.Windows.Forms.ComboBox();
    laSpaceDigit = new System.Windows.Forms.Label();
    tpMenu = new System.Windows.Forms.TabPage();
    lvMenu = new System.Windows.Forms.ListView();
    colMenu = new System.Windows.Forms.ColumnHeader();
    cxMenuExDigit = new System.Windows.Forms.CheckBox();
    cxNewReverse = new System.Windows.Forms.CheckBox();
    cxShortCut = new System.Windows.Forms.CheckBox();
    laMenu = new System.Windows.Forms.Label();
    btReset = new System.Windows.Forms.Button();
    tmClearApplyTooltip = new System.Windows.Forms.Timer(components);
    grDriveMode.SuspendLayout();
    tcSettings.SuspendLayout();
    tpGeneral.SuspendLayout();
    grExist.SuspendLayout();
    tpIcon.SuspendLayout();
    grFreeIconNum.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(nudEdgeSoftness)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(nudEdgeDistance)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(nudFreeIconMany)).BeginInit();
    grIconNum.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(nudIconMany)).BeginInit();
    tpInfo.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(nudInfoPosX)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(nudInfoPosY)).BeginInit();
    tpMenu.SuspendLayout();
    SuspendLayout();
    // 
    // btOK
    // 
    btOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
    btOK.Location = new System.Drawing.Point(207, 443);
    btOK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    btOK.Name = "btOK";
    btOK.Size = new System.Drawing.Size(100, 26);
    btOK.TabIndex = 2;
    btOK.Text = "&OK";
    btOK.UseVisualStyleBackColor = true;
    btOK.Click += btOK_Click;
    btOK.MouseUp += btOK_MouseUp;
    // 
    // btCancel
    // 
    btCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
    btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    btCancel.Location = new System.Drawing.Point(314, 443);
    btCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    btCancel.Name = "btCancel";
    btCancel.Size = new System.Drawing.Size(100, 26);
    btCancel.TabIndex = 3;
    btCancel.Text = "キャンセル(&C)";
    btCancel.UseVisualStyleBackColor = true;
    btCancel.Click += btCancel_Click;
    btCancel.KeyUp += Control_KeyUp;
    // 
    // grDriveMode
    // 
    grDriveMode.Controls.Add(rbDriveExcl);
    grDriveMode.Controls.Add(rbDriveAll);
    grDriveMode.Controls.Add(rbDriveSpec);
    grDriveMode.Controls.Add(tbDrive);
    grDriveMode.Controls.Add(laDrive);
    grDriveMode.Location = new System.Drawing.Point(7, 12);
    grDriveMode.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    grDriveMode.Name = "grDriveMode";
    grDriveMode.Padding = new System.Windows.Forms.Padding(0);
    grDriveMode.Size = new System.Drawing.Size(407, 80);
    grDriveMode.TabIndex = 0;
    grDriveMode.TabStop = false;
    grDriveMode.Text = "対象ごみ箱";
    // 
    // rbDriveExcl
    // 
    rbDriveExcl.AutoSize = true;
    rbDriveExcl.Location = new System.Drawing.Point(216, 21);
    rbDriveExcl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    rbDriveExcl.Name = "rbDriveExcl";
    rbDriveExcl.Size = new System.Drawing.Size(134, 22);
    rbDriveExcl.TabIndex = 2;
    rbDriveExcl.TabStop = true;
    rbDriveExcl.Text = "指定ドライブを除く";
    rbDriveExcl.UseVisualStyleBackColor = true;
    rbDriveExcl.CheckedChanged += rbDrive_CheckedChanged;
    rbDriveExcl.KeyUp += Control_KeyUp;
    // 
    // rbDriveAll
    // 
    rbDriveAll.AutoSize = true;
    rbDriveAll.Checked = true;
    rbDriveAll.Location = new System.Drawing.Point(12, 21);
    rbDriveAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    rbDriveAll.Name = "rbDriveAll";
    rbDriveAll.Size = new System.Drawing.Size(86, 22);
    rbDriveAll.TabIndex = 0;
    rbDriveAll.TabStop = true;
    rbDriveAll.Text = "全ドライブ";
    rbDriveAll.UseVisualStyleBackColor = true;
    rbDriveAll.CheckedChanged += rbDrive_CheckedChanged;
    rbDriveAll.KeyUp += Control_KeyUp;
    // 
    // rbDriveSpec
    // 
    rbDriveSpec.AutoSize = true;
    rbDriveSpec.Location = new System.Drawing.Point(108, 21);
    rbDriveSpec.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    rbDriveSpec.Name = "rbDriveSpec";
    rbDriveSpec.Size = new System.Drawing.Size(98, 22);
    rbDriveSpec.TabIndex = 1;
    rbDriveSpec.Text = "指定ドライブ";
    rbDriveSpec.UseVisualStyleBackColor = true;
    rbDriveSpec.CheckedChanged += rbDrive_CheckedChanged;
    rbDriveSpec.KeyUp += Control_KeyUp;
    // 
    // tbDrive
    // 
    tbDrive.Enabled = false;
    tbDrive.Location = new System.Drawing.Point(68, 47);
    tbDrive.Margin = new System.Windows.Forms.Padding(0, 2, 3, 2);
    tbDrive.MaxLength = 128;
    tbDrive.Name = "tbDrive";
    tbDrive.Size = new System.Drawing.Size(333, 25);
    tbDrive.TabIndex = 4;
    tbDrive.KeyUp += Control_KeyUp;
    // 
    // laDrive
    // 
    laDrive.AutoSize = true;
    laDrive.Enabled = false;
    laDrive.Location = new System.Drawing.Point(9, 50);
    laDrive.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laDrive.Name = "laDrive";
    laDrive.Size = new System.Drawing.Size(56, 18);
    laDrive.TabIndex = 3;
    laDrive.Text = "ドライブ";
    // 
    // cxBinEach
    // 
    cxBinEach.AutoSize = true;
    cxBinEach.Location = new System.Drawing.Point(19, 100);
    cxBinEach.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxBinEach.Name = "cxBinEach";
    cxBinEach.Size = new System.Drawing.Size(135, 22);
    cxBinEach.TabIndex = 1;
    cxBinEach.Text = "ごみ箱を個別に扱う";
    cxBinEach.UseVisualStyleBackColor = true;
    cxBinEach.CheckedChanged += cxBinEach_CheckedChanged;
    cxBinEach.KeyUp += Control_KeyUp;
    // 
    // cxReportFail
    // 
    cxReportFail.AutoSize = true;
    cxReportFail.Location = new System.Drawing.Point(223, 100);
    cxReportFail.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxReportFail.Name = "cxReportFail";
    cxReportFail.Size = new System.Drawing.Size(147, 22);
    cxReportFail.TabIndex = 2;
    cxReportFail.Text = "全ドライブを表示する";
    cxReportFail.UseVisualStyleBackColor = true;
    cxReportFail.KeyUp += Control_KeyUp;
    // 
    // cmSizeFmt
    // 
    cmSizeFmt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmSizeFmt.FormattingEnabled = true;
    cmSizeFmt.IntegralHeight = false;
    cmSizeFmt.Items.AddRange(new object[] { " 12 MB", " 12,345,678 B", " 12 M (12,345,678) B", " 12,345,678 (12 M) B", " 12 M バイト", " 12,345,678 バイト", " 12 M (12,345,678) バイト", " 12,345,678 (12 M) バイト" });
    cmSizeFmt.Location = new System.Drawing.Point(94, 144);
    cmSizeFmt.MaxDropDownItems = 13;
    cmSizeFmt.Name = "cmSizeFmt";
    cmSizeFmt.Size = new System.Drawing.Size(191, 26);
    cmSizeFmt.TabIndex = 11;
    cmSizeFmt.SelectedIndexChanged += cmSizeFmt_SelectedIndexChanged;
    cmSizeFmt.KeyUp += Control_KeyUp;
    // 
    // laSizeFormat
    // 
    laSizeFormat.AutoSize = true;
    laSizeFormat.Location = new System.Drawing.Point(11, 147);
    laSizeFormat.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laSizeFormat.Name = "laSizeFormat";
    laSizeFormat.Size = new System.Drawing.Size(68, 18);
    laSizeFormat.TabIndex = 10;
    laSizeFormat.Text = "サイズ書式";
    // 
    // cxMenuShallow
    // 
    cxMenuShallow.AutoSize = true;
    cxMenuShallow.Location = new System.Drawing.Point(13, 48);
    cxMenuShallow.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxMenuShallow.Name = "cxMenuShallow";
    cxMenuShallow.Size = new System.Drawing.Size(111, 22);
    cxMenuShallow.TabIndex = 1;
    cxMenuShallow.Text = "階層を浅くする";
    cxMenuShallow.UseVisualStyleBackColor = true;
    cxMenuShallow.KeyUp += Control_KeyUp;
    // 
    // cmDateFormat
    // 
    cmDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmDateFormat.FormattingEnabled = true;
    cmDateFormat.IntegralHeight = false;
    cmDateFormat.Items.AddRange(new object[] { "（表示しない）", " 7 日 8 時間前", " 1 週間前", " 7 日前", " 176 時間前", " 10,573 分前", " 7 日 8 時間前(10,573 分前)", " 1/23 04:56", " 1/23(月)04:56", " 1月23日4時56分", " 2012/01/23 04:56", " 平成24年1月23日4時56分", " 7 日 8 時間前(1/23 04:56)", " 1/23 04:56(7 日 8 時間前)" });
    cmDateFormat.Location = new System.Drawing.Point(94, 208);
    cmDateFormat.MaxDropDownItems = 13;
    cmDateFormat.Name = "cmDateFormat";
    cmDateFormat.Size = new System.Drawing.Size(191, 26);
    cmDateFormat.TabIndex = 19;
    cmDateFormat.SelectedIndexChanged += cmDateDelete_SelectedIndexChanged;
    // 
    // laDateFormat
    // 
    laDateFormat.AutoSize = true;
    laDateFormat.Location = new System.Drawing.Point(11, 211);
    laDateFormat.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laDateFormat.Name = "laDateFormat";
    laDateFormat.Size = new System.Drawing.Size(80, 18);
    laDateFormat.TabIndex = 18;
    laDateFormat.Text = "削除日時書式";
    // 
    // cmSizeDigit
    // 
    cmSizeDigit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmSizeDigit.FormattingEnabled = true;
    cmSizeDigit.IntegralHeight = false;
    cmSizeDigit.Items.AddRange(new object[] { "　1", "　2", "　3", "　4", "　5", "　6", "　7" });
    cmSizeDigit.Location = new System.Drawing.Point(355, 144);
    cmSizeDigit.MaxDropDownItems = 13;
    cmSizeDigit.Name = "cmSizeDigit";
    cmSizeDigit.Size = new System.Drawing.Size(53, 26);
    cmSizeDigit.TabIndex = 13;
    cmSizeDigit.KeyUp += Control_KeyUp;
    // 
    // laSizeDigit
    // 
    laSizeDigit.AutoSize = true;
    laSizeDigit.Location = new System.Drawing.Point(296, 147);
    laSizeDigit.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laSizeDigit.Name = "laSizeDigit";
    laSizeDigit.Size = new System.Drawing.Size(56, 18);
    laSizeDigit.TabIndex = 12;
    laSizeDigit.Text = "最少桁数";
    // 
    // cmDateDigit
    // 
    cmDateDigit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmDateDigit.FormattingEnabled = true;
    cmDateDigit.IntegralHeight = false;
    cmDateDigit.Items.AddRange(new object[] { "　1", "　2", "　3", "　4", "　5", "　6", "　7", "　8" });
    cmDateDigit.Location = new System.Drawing.Point(355, 208);
    cmDateDigit.MaxDropDownItems = 13;
    cmDateDigit.Name = "cmDateDigit";
    cmDateDigit.Size = new System.Drawing.Size(53, 26);
    cmDateDigit.TabIndex = 21;
    cmDateDigit.KeyUp += Control_KeyUp;
    // 
    // laDateDigit
    // 
    laDateDigit.AutoSize = true;
    laDateDigit.Location = new System.Drawing.Point(296, 211);
    laDateDigit.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laDateDigit.Name = "laDateDigit";
    laDateDigit.Size = new System.Drawing.Size(56, 18);
    laDateDigit.TabIndex = 20;
    laDateDigit.Text = "最少桁数";
    // 
    // tbMenuObject
    // 
    tbMenuObject.Location = new System.Drawing.Point(64, 366);
    tbMenuObject.MaxLength = 256;
    tbMenuObject.Name = "tbMenuObject";
    tbMenuObject.Size = new System.Drawing.Size(348, 25);
    tbMenuObject.TabIndex = 9;
    tbMenuObject.KeyUp += Control_KeyUp;
    // 
    // ttTooltip
    // 
    ttTooltip.ShowAlways = true;
    // 
    // cxShowRemain
    // 
    cxShowRemain.AutoSize = true;
    cxShowRemain.Location = new System.Drawing.Point(19, 148);
    cxShowRemain.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxShowRemain.Name = "cxShowRemain";
    cxShowRemain.Size = new System.Drawing.Size(183, 22);
    cxShowRemain.TabIndex = 5;
    cxShowRemain.Text = "ごみ箱の残り容量を表示する";
    cxShowRemain.ThreeState = true;
    ttTooltip.SetToolTip(cxShowRemain, "▣ にすると “各ドライブのごみ箱を個別に扱う” が\r\n設定されている場合に限り表示します。\r\n");
    cxShowRemain.UseVisualStyleBackColor = true;
    // 
    // cxMenuAll
    // 
    cxMenuAll.AutoSize = true;
    cxMenuAll.Location = new System.Drawing.Point(13, 162);
    cxMenuAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxMenuAll.Name = "cxMenuAll";
    cxMenuAll.Size = new System.Drawing.Size(147, 22);
    cxMenuAll.TabIndex = 5;
    cxMenuAll.Text = "全メニューを表示する";
    cxMenuAll.ThreeState = true;
    ttTooltip.SetToolTip(cxMenuAll, "☑ にすると“表示する項目と順序” の\r\n設定に因らず全メニューを表示します。\r\n▣ にするとメニュー項目選択時に一時\r\n的に全メニューを表示します。");
    cxMenuAll.UseVisualStyleBackColor = true;
    // 
    // cxInfoBorder
    // 
    cxInfoBorder.AutoSize = true;
    cxInfoBorder.Location = new System.Drawing.Point(14, 114);
    cxInfoBorder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxInfoBorder.Name = "cxInfoBorder";
    cxInfoBorder.Size = new System.Drawing.Size(195, 22);
    cxInfoBorder.TabIndex = 6;
    cxInfoBorder.Text = "開いたままの時は枠を表示する";
    cxInfoBorder.ThreeState = true;
    ttTooltip.SetToolTip(cxInfoBorder, "☑ にすると枠とタイトルバーを表示します。\r\n▣ にすると枠を表示します。\r\nタイトルバー非表示の場合、閉じるには表示中心\r\nがスクリーン外になるようにドラッグで移動させます。");
    cxInfoBorder.UseVisualStyleBackColor = true;
    // 
    // cxFreeSpace
    // 
    cxFreeSpace.AutoSize = true;
    cxFreeSpace.Location = new System.Drawing.Point(14, 42);
    cxFreeSpace.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxFreeSpace.Name = "cxFreeSpace";
    cxFreeSpace.Size = new System.Drawing.Size(195, 22);
    cxFreeSpace.TabIndex = 2;
    cxFreeSpace.Text = "ドライブの空き容量を表示する";
    cxFreeSpace.ThreeState = true;
    ttTooltip.SetToolTip(cxFreeSpace, "▣ では、きれい好きのごみ箱を起動したユーザが\r\n使用できる空き容量を表示します。");
    cxFreeSpace.UseVisualStyleBackColor = true;
    cxFreeSpace.CheckedChanged += cxFreeSpace_CheckedChanged;
    // 
    // cxAlignRight
    // 
    cxAlignRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    cxAlignRight.AutoSize = true;
    cxAlignRight.Location = new System.Drawing.Point(329, 114);
    cxAlignRight.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxAlignRight.Name = "cxAlignRight";
    cxAlignRight.Size = new System.Drawing.Size(87, 22);
    cxAlignRight.TabIndex = 8;
    cxAlignRight.Text = "右寄せ表示";
    cxAlignRight.ThreeState = true;
    ttTooltip.SetToolTip(cxAlignRight, "▣ では、中央に表示します。");
    cxAlignRight.UseVisualStyleBackColor = true;
    // 
    // btInfoColor
    // 
    btInfoColor.Location = new System.Drawing.Point(355, 303);
    btInfoColor.Name = "btInfoColor";
    btInfoColor.Size = new System.Drawing.Size(54, 27);
    btInfoColor.TabIndex = 31;
    btInfoColor.Text = "色";
    ttTooltip.SetToolTip(btInfoColor, "設定内容は、「デスクトップに書いたような表示にする」\r\n設定と、壁紙が単色か画像かで異なります。\r\nShift キーを押しながら押すと、設定の自動/手動を\r\n切り替えます。\r\n");
    btInfoColor.UseVisualStyleBackColor = false;
    btInfoColor.Click += btColor_Click;
    // 
    // cxHere
    // 
    cxHere.AutoSize = true;
    cxHere.Location = new System.Drawing.Point(265, 53);
    cxHere.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
    cxHere.Name = "cxHere";
    cxHere.Size = new System.Drawing.Size(135, 22);
    cxHere.TabIndex = 7;
    cxHere.Text = "位置をアピールする";
    cxHere.ThreeState = true;
    ttTooltip.SetToolTip(cxHere, "▣ では設定時に、☑ にすると加えて\r\n起動時に表示位置をアピールします。");
    // 
    // cxNewOld
    // 
    cxNewOld.AutoSize = true;
    cxNewOld.Location = new System.Drawing.Point(243, 114);
    cxNewOld.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxNewOld.Name = "cxNewOld";
    cxNewOld.Size = new System.Drawing.Size(71, 22);
    cxNewOld.TabIndex = 7;
    cxNewOld.Text = "新 ～ 古";
    ttTooltip.SetToolTip(cxNewOld, "削除日時の新古を逆に表示します。");
    cxNewOld.UseVisualStyleBackColor = true;
    // 
    // cxInfoDesktop
    // 
    cxInfoDesktop.AutoSize = true;
    cxInfoDesktop.Font = new System.Drawing.Font("メイリオ", 9F);
    cxInfoDesktop.Location = new System.Drawing.Point(14, 18);
    cxInfoDesktop.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxInfoDesktop.Name = "cxInfoDesktop";
    cxInfoDesktop.Size = new System.Drawing.Size(243, 22);
    cxInfoDesktop.TabIndex = 0;
    cxInfoDesktop.Text = "デスクトップに書いたような表示にする";
    cxInfoDesktop.ThreeState = true;
    ttTooltip.SetToolTip(cxInfoDesktop, "デスクトップの壁紙が画像の場合は、\r\n▣ にすると背景色を壁紙に合わせます。\r\n☑ にすると背景を透明にします。\r\n");
    cxInfoDesktop.UseVisualStyleBackColor = false;
    cxInfoDesktop.CheckStateChanged += cxInfoDesktop_CheckStateChanged;
    // 
    // cxDivTen
    // 
    cxDivTen.AutoSize = true;
    cxDivTen.Location = new System.Drawing.Point(15, 54);
    cxDivTen.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxDivTen.Name = "cxDivTen";
    cxDivTen.Size = new System.Drawing.Size(241, 22);
    cxDivTen.TabIndex = 6;
    cxDivTen.Text = "多数時は 1/10 にして文字修飾を変える";
    cxDivTen.CheckedChanged += cxDivTen_CheckedChanged;
    // 
    // laMenuObject
    // 
    laMenuObject.AutoSize = true;
    laMenuObject.Location = new System.Drawing.Point(5, 370);
    laMenuObject.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laMenuObject.Name = "laMenuObject";
    laMenuObject.Size = new System.Drawing.Size(56, 18);
    laMenuObject.TabIndex = 8;
    laMenuObject.Text = "操作対象";
    // 
    // cmFreeIconSize
    // 
    cmFreeIconSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmFreeIconSize.FormattingEnabled = true;
    cmFreeIconSize.IntegralHeight = false;
    cmFreeIconSize.Items.AddRange(new object[] { "  16", "  24", "  32", "  48", "  64", "  96", " 128", " 192", " 256" });
    cmFreeIconSize.Location = new System.Drawing.Point(354, 259);
    cmFreeIconSize.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    cmFreeIconSize.MaxDropDownItems = 13;
    cmFreeIconSize.Name = "cmFreeIconSize";
    cmFreeIconSize.Size = new System.Drawing.Size(55, 26);
    cmFreeIconSize.TabIndex = 20;
    // 
    // laFreeIconSize
    // 
    laFreeIconSize.AutoSize = true;
    laFreeIconSize.Location = new System.Drawing.Point(307, 262);
    laFreeIconSize.Margin = new System.Windows.Forms.Padding(3, 2, 0, 2);
    laFreeIconSize.Name = "laFreeIconSize";
    laFreeIconSize.Size = new System.Drawing.Size(44, 18);
    laFreeIconSize.TabIndex = 19;
    laFreeIconSize.Text = "サイズ";
    // 
    // cxPriorityUse
    // 
    cxPriorityUse.AutoSize = true;
    cxPriorityUse.Location = new System.Drawing.Point(19, 124);
    cxPriorityUse.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxPriorityUse.Name = "cxPriorityUse";
    cxPriorityUse.Size = new System.Drawing.Size(135, 22);
    cxPriorityUse.TabIndex = 3;
    cxPriorityUse.Text = "使い易さを優先する";
    cxPriorityUse.UseVisualStyleBackColor = true;
    // 
    // cxExistOld
    // 
    cxExistOld.AutoSize = true;
    cxExistOld.Location = new System.Drawing.Point(12, 19);
    cxExistOld.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxExistOld.Name = "cxExistOld";
    cxExistOld.Size = new System.Drawing.Size(171, 22);
    cxExistOld.TabIndex = 21;
    cxExistOld.Text = "ごみ箱に古い削除がある時";
    cxExistOld.UseVisualStyleBackColor = true;
    cxExistOld.CheckedChanged += cxExistOld_CheckedChanged;
    // 
    // tbExistOld
    // 
    tbExistOld.Location = new System.Drawing.Point(224, 17);
    tbExistOld.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    tbExistOld.MaxLength = 16;
    tbExistOld.Name = "tbExistOld";
    tbExistOld.Size = new System.Drawing.Size(73, 25);
    tbExistOld.TabIndex = 22;
    tbExistOld.Text = "5 日";
    tbExistOld.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // laExistOld
    // 
    laExistOld.AutoSize = true;
    laExistOld.Location = new System.Drawing.Point(300, 20);
    laExistOld.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
    laExistOld.Name = "laExistOld";
    laExistOld.Size = new System.Drawing.Size(44, 18);
    laExistOld.TabIndex = 23;
    laExistOld.Text = "間以上";
    // 
    // cxMenuWithSize
    // 
    cxMenuWithSize.AutoSize = true;
    cxMenuWithSize.Location = new System.Drawing.Point(13, 72);
    cxMenuWithSize.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxMenuWithSize.Name = "cxMenuWithSize";
    cxMenuWithSize.Size = new System.Drawing.Size(183, 22);
    cxMenuWithSize.TabIndex = 2;
    cxMenuWithSize.Text = "操作対象にサイズも表示する";
    cxMenuWithSize.UseVisualStyleBackColor = true;
    cxMenuWithSize.CheckedChanged += cxMenuWithSize_CheckedChanged;
    // 
    // tcSettings
    // 
    tcSettings.Controls.Add(tpGeneral);
    tcSettings.Controls.Add(tpIcon);
    tcSettings.Controls.Add(tpInfo);
    tcSettings.Controls.Add(tpMenu);
    tcSettings.Location = new System.Drawing.Point(2, 2);
    tcSettings.Margin = new System.Windows.Forms.Padding(0);
    tcSettings.Name = "tcSettings";
    tcSettings.SelectedIndex = 0;
    tcSettings.Size = new System.Drawing.Size(429, 434);
    tcSettings.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
    tcSettings.TabIndex = 0;
    tcSettings.KeyUp += Control_KeyUp;
    // 
    // tpGeneral
    // 
    tpGeneral.Controls.Add(grExist);
    tpGeneral.Controls.Add(cxAutoTransp);
    tpGeneral.Controls.Add(cxFreeIconBottomMost);
    tpGeneral.Controls.Add(cxFreeIconTopMost);
    tpGeneral.Controls.Add(cxShowRemain);
    tpGeneral.Controls.Add(laFreeIconNotEmpty);
    tpGeneral.Controls.Add(laIconNotEmpty);
    tpGeneral.Controls.Add(laFreeIconEmpty);
    tpGeneral.Controls.Add(cxFreeIcon);
    tpGeneral.Controls.Add(cmFreeIconEmpty);
    tpGeneral.Controls.Add(laIconEmpty);
    tpGeneral.Controls.Add(cmFreeIconNotEmpty);
    tpGeneral.Controls.Add(cmIconEmpty);
    tpGeneral.Controls.Add(grDriveMode);
    tpGeneral.Controls.Add(cmFreeIconSize);
    tpGeneral.Controls.Add(cmIconNotEmpty);
    tpGeneral.Controls.Add(laFreeIconSize);
    tpGeneral.Controls.Add(cxShowSize);
    tpGeneral.Controls.Add(cxIcon);
    tpGeneral.Controls.Add(cxReportFail);
    tpGeneral.Controls.Add(cxPriorityUse);
    tpGeneral.Controls.Add(cxBinEach);
    tpGeneral.Location = new System.Drawing.Point(4, 27);
    tpGeneral.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    tpGeneral.Name = "tpGeneral";
    tpGeneral.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
    tpGeneral.Size = new System.Drawing.Size(421, 403);
    tpGeneral.TabIndex = 0;
    tpGeneral.Text = "一般";
    tpGeneral.UseVisualStyleBackColor = true;
    // 
    // grExist
    // 
    grExist.Controls.Add(cxExistOld);
    grExist.Controls.Add(tbExistFree);
    grExist.Controls.Add(laExistOld);
    grExist.Controls.Add(btExistFree);
    grExist.Controls.Add(btExistOld);
    grExist.Controls.Add(cxExistFree);
    grExist.Controls.Add(tbExistOld);
    grExist.Controls.Add(laExistFree);
    grExist.Controls.Add(laExistSmall);
    grExist.Controls.Add(tbExistSmall);
    grExist.Controls.Add(cxExistSmall);
    grExist.Controls.Add(btExistSmall);
    grExist.Location = new System.Drawing.Point(7, 293);
    grExist.Name = "grExist";
    grExist.Size = new System.Drawing.Size(407, 107);
    grExist.TabIndex = 33;
    grExist.TabStop = false;
    grExist.Text = "アイコンの文字色で通知";
    // 
    // tbExistFree
    // 
    tbExistFree.Location = new System.Drawing.Point(224, 75);
    tbExistFree.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    tbExistFree.MaxLength = 16;
    tbExistFree.Name = "tbExistFree";
    tbExistFree.Size = new System.Drawing.Size(73, 25);
    tbExistFree.TabIndex = 30;
    tbExistFree.Text = "10 %";
    tbExistFree.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // btExistFree
    // 
    btExistFree.BackColor = System.Drawing.SystemColors.ControlDark;
    btExistFree.ForeColor = System.Drawing.Color.Red;
    btExistFree.Location = new System.Drawing.Point(346, 74);
    btExistFree.Name = "btExistFree";
    btExistFree.Size = new System.Drawing.Size(55, 28);
    btExistFree.TabIndex = 32;
    btExistFree.Text = "文字色";
    btExistFree.UseVisualStyleBackColor = false;
    btExistFree.Click += btColor_Click;
    // 
    // btExistOld
    // 
    btExistOld.BackColor = System.Drawing.SystemColors.ControlDark;
    btExistOld.ForeColor = System.Drawing.Color.Orange;
    btExistOld.Location = new System.Drawing.Point(346, 16);
    btExistOld.Name = "btExistOld";
    btExistOld.Size = new System.Drawing.Size(55, 28);
    btExistOld.TabIndex = 24;
    btExistOld.Text = "文字色";
    btExistOld.UseVisualStyleBackColor = false;
    btExistOld.Click += btColor_Click;
    // 
    // cxExistFree
    // 
    cxExistFree.AutoSize = true;
    cxExistFree.Location = new System.Drawing.Point(12, 77);
    cxExistFree.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxExistFree.Name = "cxExistFree";
    cxExistFree.Size = new System.Drawing.Size(195, 22);
    cxExistFree.TabIndex = 29;
    cxExistFree.Text = "ドライブの空き容量が少ない時";
    cxExistFree.UseVisualStyleBackColor = true;
    // 
    // laExistFree
    // 
    laExistFree.AutoSize = true;
    laExistFree.Location = new System.Drawing.Point(300, 78);
    laExistFree.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
    laExistFree.Name = "laExistFree";
    laExistFree.Size = new System.Drawing.Size(32, 18);
    laExistFree.TabIndex = 31;
    laExistFree.Text = "以下";
    // 
    // laExistSmall
    // 
    laExistSmall.AutoSize = true;
    laExistSmall.Location = new System.Drawing.Point(300, 49);
    laExistSmall.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
    laExistSmall.Name = "laExistSmall";
    laExistSmall.Size = new System.Drawing.Size(32, 18);
    laExistSmall.TabIndex = 27;
    laExistSmall.Text = "以下";
    // 
    // tbExistSmall
    // 
    tbExistSmall.Location = new System.Drawing.Point(224, 46);
    tbExistSmall.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    tbExistSmall.MaxLength = 16;
    tbExistSmall.Name = "tbExistSmall";
    tbExistSmall.Size = new System.Drawing.Size(73, 25);
    tbExistSmall.TabIndex = 26;
    tbExistSmall.Text = "10 %";
    tbExistSmall.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // cxExistSmall
    // 
    cxExistSmall.AutoSize = true;
    cxExistSmall.Location = new System.Drawing.Point(12, 48);
    cxExistSmall.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxExistSmall.Name = "cxExistSmall";
    cxExistSmall.Size = new System.Drawing.Size(183, 22);
    cxExistSmall.TabIndex = 25;
    cxExistSmall.Text = "ごみ箱の残り容量が少ない時";
    cxExistSmall.UseVisualStyleBackColor = true;
    cxExistSmall.CheckedChanged += cxExistSmall_CheckedChanged;
    // 
    // btExistSmall
    // 
    btExistSmall.BackColor = System.Drawing.SystemColors.ControlDark;
    btExistSmall.ForeColor = System.Drawing.Color.Pink;
    btExistSmall.Location = new System.Drawing.Point(346, 45);
    btExistSmall.Name = "btExistSmall";
    btExistSmall.Size = new System.Drawing.Size(55, 28);
    btExistSmall.TabIndex = 28;
    btExistSmall.Text = "文字色";
    btExistSmall.UseVisualStyleBackColor = false;
    btExistSmall.Click += btColor_Click;
    // 
    // cxAutoTransp
    // 
    cxAutoTransp.AutoSize = true;
    cxAutoTransp.Location = new System.Drawing.Point(223, 148);
    cxAutoTransp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxAutoTransp.Name = "cxAutoTransp";
    cxAutoTransp.Size = new System.Drawing.Size(171, 22);
    cxAutoTransp.TabIndex = 6;
    cxAutoTransp.Text = "透明背景色を自動設定する";
    cxAutoTransp.UseVisualStyleBackColor = true;
    // 
    // cxFreeIconBottomMost
    // 
    cxFreeIconBottomMost.AutoSize = true;
    cxFreeIconBottomMost.Font = new System.Drawing.Font("メイリオ", 9F);
    cxFreeIconBottomMost.Location = new System.Drawing.Point(328, 235);
    cxFreeIconBottomMost.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxFreeIconBottomMost.Name = "cxFreeIconBottomMost";
    cxFreeIconBottomMost.Size = new System.Drawing.Size(87, 22);
    cxFreeIconBottomMost.TabIndex = 14;
    cxFreeIconBottomMost.Text = "最背面表示";
    cxFreeIconBottomMost.UseVisualStyleBackColor = false;
    cxFreeIconBottomMost.CheckedChanged += cxFreeIconZOrder_CheckedChanged;
    // 
    // cxFreeIconTopMost
    // 
    cxFreeIconTopMost.AutoSize = true;
    cxFreeIconTopMost.Font = new System.Drawing.Font("メイリオ", 9F);
    cxFreeIconTopMost.Location = new System.Drawing.Point(231, 235);
    cxFreeIconTopMost.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxFreeIconTopMost.Name = "cxFreeIconTopMost";
    cxFreeIconTopMost.Size = new System.Drawing.Size(87, 22);
    cxFreeIconTopMost.TabIndex = 13;
    cxFreeIconTopMost.Text = "最前面表示";
    cxFreeIconTopMost.UseVisualStyleBackColor = false;
    cxFreeIconTopMost.CheckedChanged += cxFreeIconZOrder_CheckedChanged;
    // 
    // laFreeIconNotEmpty
    // 
    laFreeIconNotEmpty.AutoSize = true;
    laFreeIconNotEmpty.Location = new System.Drawing.Point(160, 262);
    laFreeIconNotEmpty.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laFreeIconNotEmpty.Name = "laFreeIconNotEmpty";
    laFreeIconNotEmpty.Size = new System.Drawing.Size(68, 18);
    laFreeIconNotEmpty.TabIndex = 17;
    laFreeIconNotEmpty.Text = "空でない時";
    // 
    // laIconNotEmpty
    // 
    laIconNotEmpty.AutoSize = true;
    laIconNotEmpty.Location = new System.Drawing.Point(160, 203);
    laIconNotEmpty.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laIconNotEmpty.Name = "laIconNotEmpty";
    laIconNotEmpty.Size = new System.Drawing.Size(68, 18);
    laIconNotEmpty.TabIndex = 10;
    laIconNotEmpty.Text = "空でない時";
    // 
    // laFreeIconEmpty
    // 
    laFreeIconEmpty.AutoSize = true;
    laFreeIconEmpty.Location = new System.Drawing.Point(35, 260);
    laFreeIconEmpty.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laFreeIconEmpty.Name = "laFreeIconEmpty";
    laFreeIconEmpty.Size = new System.Drawing.Size(44, 18);
    laFreeIconEmpty.TabIndex = 15;
    laFreeIconEmpty.Text = "空の時";
    // 
    // cxFreeIcon
    // 
    cxFreeIcon.AutoSize = true;
    cxFreeIcon.Font = new System.Drawing.Font("メイリオ", 9F);
    cxFreeIcon.Location = new System.Drawing.Point(19, 235);
    cxFreeIcon.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxFreeIcon.Name = "cxFreeIcon";
    cxFreeIcon.Size = new System.Drawing.Size(183, 22);
    cxFreeIcon.TabIndex = 12;
    cxFreeIcon.Text = "自由配置アイコンを表示する";
    cxFreeIcon.UseVisualStyleBackColor = false;
    cxFreeIcon.CheckedChanged += cxIcon_CheckedChanged;
    // 
    // cmFreeIconEmpty
    // 
    cmFreeIconEmpty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
    cmFreeIconEmpty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmFreeIconEmpty.FormattingEnabled = true;
    cmFreeIconEmpty.IntegralHeight = false;
    cmFreeIconEmpty.Location = new System.Drawing.Point(88, 259);
    cmFreeIconEmpty.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    cmFreeIconEmpty.MaxDropDownItems = 13;
    cmFreeIconEmpty.Name = "cmFreeIconEmpty";
    cmFreeIconEmpty.Size = new System.Drawing.Size(55, 26);
    cmFreeIconEmpty.TabIndex = 16;
    cmFreeIconEmpty.DrawItem += cmIcon_DrawItem;
    cmFreeIconEmpty.SelectedIndexChanged += cmIcon_SelectedIndexChanged;
    // 
    // laIconEmpty
    // 
    laIconEmpty.AutoSize = true;
    laIconEmpty.Location = new System.Drawing.Point(35, 203);
    laIconEmpty.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laIconEmpty.Name = "laIconEmpty";
    laIconEmpty.Size = new System.Drawing.Size(44, 18);
    laIconEmpty.TabIndex = 8;
    laIconEmpty.Text = "空の時";
    // 
    // cmFreeIconNotEmpty
    // 
    cmFreeIconNotEmpty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
    cmFreeIconNotEmpty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmFreeIconNotEmpty.FormattingEnabled = true;
    cmFreeIconNotEmpty.IntegralHeight = false;
    cmFreeIconNotEmpty.Location = new System.Drawing.Point(231, 259);
    cmFreeIconNotEmpty.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    cmFreeIconNotEmpty.MaxDropDownItems = 13;
    cmFreeIconNotEmpty.Name = "cmFreeIconNotEmpty";
    cmFreeIconNotEmpty.Size = new System.Drawing.Size(55, 26);
    cmFreeIconNotEmpty.TabIndex = 18;
    cmFreeIconNotEmpty.DrawItem += cmIcon_DrawItem;
    cmFreeIconNotEmpty.SelectedIndexChanged += cmIcon_SelectedIndexChanged;
    // 
    // cmIconEmpty
    // 
    cmIconEmpty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
    cmIconEmpty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmIconEmpty.FormattingEnabled = true;
    cmIconEmpty.IntegralHeight = false;
    cmIconEmpty.Location = new System.Drawing.Point(88, 200);
    cmIconEmpty.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    cmIconEmpty.MaxDropDownItems = 13;
    cmIconEmpty.Name = "cmIconEmpty";
    cmIconEmpty.Size = new System.Drawing.Size(55, 26);
    cmIconEmpty.TabIndex = 9;
    cmIconEmpty.DrawItem += cmIcon_DrawItem;
    cmIconEmpty.SelectedIndexChanged += cmIcon_SelectedIndexChanged;
    // 
    // cmIconNotEmpty
    // 
    cmIconNotEmpty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
    cmIconNotEmpty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmIconNotEmpty.FormattingEnabled = true;
    cmIconNotEmpty.IntegralHeight = false;
    cmIconNotEmpty.Location = new System.Drawing.Point(231, 200);
    cmIconNotEmpty.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    cmIconNotEmpty.MaxDropDownItems = 13;
    cmIconNotEmpty.Name = "cmIconNotEmpty";
    cmIconNotEmpty.Size = new System.Drawing.Size(55, 26);
    cmIconNotEmpty.TabIndex = 11;
    cmIconNotEmpty.DrawItem += cmIcon_DrawItem;
    cmIconNotEmpty.SelectedIndexChanged += cmIcon_SelectedIndexChanged;
    // 
    // cxShowSize
    // 
    cxShowSize.AutoSize = true;
    cxShowSize.Location = new System.Drawing.Point(223, 124);
    cxShowSize.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxShowSize.Name = "cxShowSize";
    cxShowSize.Size = new System.Drawing.Size(171, 22);
    cxShowSize.TabIndex = 4;
    cxShowSize.Text = "数に加えサイズも表示する";
    cxShowSize.UseVisualStyleBackColor = true;
    // 
    // cxIcon
    // 
    cxIcon.AutoSize = true;
    cxIcon.Font = new System.Drawing.Font("メイリオ", 9F);
    cxIcon.Location = new System.Drawing.Point(19, 178);
    cxIcon.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxIcon.Name = "cxIcon";
    cxIcon.Size = new System.Drawing.Size(207, 22);
    cxIcon.TabIndex = 7;
    cxIcon.Text = "タスクバーにアイコンを表示する";
    cxIcon.UseVisualStyleBackColor = false;
    cxIcon.CheckedChanged += cxIcon_CheckedChanged;
    // 
    // tpIcon
    // 
    tpIcon.Controls.Add(laClick);
    tpIcon.Controls.Add(cmClickButton);
    tpIcon.Controls.Add(cmClick);
    tpIcon.Controls.Add(grFreeIconNum);
    tpIcon.Controls.Add(grIconNum);
    tpIcon.Controls.Add(laDivTenStyle);
    tpIcon.Controls.Add(cxDivTenStrikeout);
    tpIcon.Controls.Add(cxDivTenUnderline);
    tpIcon.Controls.Add(cxDivTenItalic);
    tpIcon.Controls.Add(cxDivTenBold);
    tpIcon.Location = new System.Drawing.Point(4, 27);
    tpIcon.Name = "tpIcon";
    tpIcon.Size = new System.Drawing.Size(421, 403);
    tpIcon.TabIndex = 2;
    tpIcon.Text = "アイコン詳細";
    tpIcon.UseVisualStyleBackColor = true;
    // 
    // laClick
    // 
    laClick.AutoSize = true;
    laClick.Location = new System.Drawing.Point(19, 370);
    laClick.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laClick.Name = "laClick";
    laClick.Size = new System.Drawing.Size(44, 18);
    laClick.TabIndex = 7;
    laClick.Text = "マウス";
    // 
    // cmClickButton
    // 
    cmClickButton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmClickButton.FormattingEnabled = true;
    cmClickButton.IntegralHeight = false;
    cmClickButton.Location = new System.Drawing.Point(66, 367);
    cmClickButton.MaxDropDownItems = 13;
    cmClickButton.Name = "cmClickButton";
    cmClickButton.Size = new System.Drawing.Size(136, 26);
    cmClickButton.TabIndex = 8;
    cmClickButton.SelectedIndexChanged += cmClickButton_SelectedIndexChanged;
    // 
    // cmClick
    // 
    cmClick.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmClick.FormattingEnabled = true;
    cmClick.IntegralHeight = false;
    cmClick.Items.AddRange(new object[] { " 何もしない", " ごみ箱情報を表示する", " ごみ箱情報表示切替", " ごみ箱を開く", " 設定画面を開く", " 設定画面表示切替", " メニューを表示する", " ごみ箱個別切替", " アイコン表示切替", " 全メニュー表示切替", " 最近の削除を消す", " 最近の削除を戻す", " ごみ箱情報を更新する", " 透明時背景色を設定する", " 透明時背景色を設定する＊", " 説明書を開く", " 終了する", " 再起動する" });
    cmClick.Location = new System.Drawing.Point(210, 367);
    cmClick.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
    cmClick.MaxDropDownItems = 13;
    cmClick.Name = "cmClick";
    cmClick.Size = new System.Drawing.Size(196, 26);
    cmClick.TabIndex = 9;
    cmClick.SelectedIndexChanged += cmClick_SelectedIndexChanged;
    // 
    // grFreeIconNum
    // 
    grFreeIconNum.Controls.Add(nudEdgeSoftness);
    grFreeIconNum.Controls.Add(nudEdgeDistance);
    grFreeIconNum.Controls.Add(btEdgeColor);
    grFreeIconNum.Controls.Add(cxEdge);
    grFreeIconNum.Controls.Add(laFreeIconNum);
    grFreeIconNum.Controls.Add(cxFreeIconDivTen);
    grFreeIconNum.Controls.Add(btFreeFontMany);
    grFreeIconNum.Controls.Add(laFreeFontMany);
    grFreeIconNum.Controls.Add(cmFreeIconNum);
    grFreeIconNum.Controls.Add(btFreeIconColor);
    grFreeIconNum.Controls.Add(btFreeFont);
    grFreeIconNum.Controls.Add(btFreeIconManyColor);
    grFreeIconNum.Controls.Add(laFreeFont);
    grFreeIconNum.Controls.Add(tbFreeIconMany);
    grFreeIconNum.Controls.Add(laFreeIconManyText);
    grFreeIconNum.Controls.Add(laFreeIconMany);
    grFreeIconNum.Controls.Add(nudFreeIconMany);
    grFreeIconNum.Controls.Add(cxHere);
    grFreeIconNum.Controls.Add(laEdgeSoftness);
    grFreeIconNum.Controls.Add(laEdgeDistance);
    grFreeIconNum.Controls.Add(cxEdgeColor);
    grFreeIconNum.Location = new System.Drawing.Point(8, 160);
    grFreeIconNum.Name = "grFreeIconNum";
    grFreeIconNum.Size = new System.Drawing.Size(405, 169);
    grFreeIconNum.TabIndex = 1;
    grFreeIconNum.TabStop = false;
    grFreeIconNum.Text = "自由に配置できるアイコンの数値";
    // 
    // nudEdgeSoftness
    // 
    nudEdgeSoftness.DecimalPlaces = 1;
    nudEdgeSoftness.ImeMode = System.Windows.Forms.ImeMode.Disable;
    nudEdgeSoftness.Increment = new decimal(new int[] { 3, 0, 0, 65536 });
    nudEdgeSoftness.Location = new System.Drawing.Point(213, 73);
    nudEdgeSoftness.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
    nudEdgeSoftness.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
    nudEdgeSoftness.Name = "nudEdgeSoftness";
    nudEdgeSoftness.Size = new System.Drawing.Size(65, 25);
    nudEdgeSoftness.TabIndex = 20;
    nudEdgeSoftness.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    nudEdgeSoftness.ThousandsSeparator = true;
    nudEdgeSoftness.Value = new decimal(new int[] { 3, 0, 0, 0 });
    // 
    // nudEdgeDistance
    // 
    nudEdgeDistance.DecimalPlaces = 1;
    nudEdgeDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
    nudEdgeDistance.Increment = new decimal(new int[] { 3, 0, 0, 65536 });
    nudEdgeDistance.Location = new System.Drawing.Point(107, 74);
    nudEdgeDistance.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
    nudEdgeDistance.Minimum = new decimal(new int[] { 20, 0, 0, int.MinValue });
    nudEdgeDistance.Name = "nudEdgeDistance";
    nudEdgeDistance.Size = new System.Drawing.Size(65, 25);
    nudEdgeDistance.TabIndex = 10;
    nudEdgeDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    nudEdgeDistance.ThousandsSeparator = true;
    nudEdgeDistance.Value = new decimal(new int[] { 3, 0, 0, 0 });
    // 
    // btEdgeColor
    // 
    btEdgeColor.BackColor = System.Drawing.SystemColors.ControlDark;
    btEdgeColor.ForeColor = System.Drawing.SystemColors.Control;
    btEdgeColor.Location = new System.Drawing.Point(344, 72);
    btEdgeColor.Name = "btEdgeColor";
    btEdgeColor.Size = new System.Drawing.Size(55, 28);
    btEdgeColor.TabIndex = 12;
    btEdgeColor.Text = "色";
    btEdgeColor.UseVisualStyleBackColor = false;
    btEdgeColor.Click += btColor_Click;
    // 
    // cxEdge
    // 
    cxEdge.AutoSize = true;
    cxEdge.Location = new System.Drawing.Point(15, 76);
    cxEdge.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
    cxEdge.Name = "cxEdge";
    cxEdge.Size = new System.Drawing.Size(51, 22);
    cxEdge.TabIndex = 8;
    cxEdge.Text = "輪郭";
    cxEdge.ThreeState = true;
    cxEdge.CheckedChanged += cxEdge_CheckedChanged;
    // 
    // laFreeIconNum
    // 
    laFreeIconNum.AutoSize = true;
    laFreeIconNum.Location = new System.Drawing.Point(12, 28);
    laFreeIconNum.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laFreeIconNum.Name = "laFreeIconNum";
    laFreeIconNum.Size = new System.Drawing.Size(32, 18);
    laFreeIconNum.TabIndex = 0;
    laFreeIconNum.Text = "内容";
    // 
    // cxFreeIconDivTen
    // 
    cxFreeIconDivTen.AutoSize = true;
    cxFreeIconDivTen.Location = new System.Drawing.Point(15, 53);
    cxFreeIconDivTen.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxFreeIconDivTen.Name = "cxFreeIconDivTen";
    cxFreeIconDivTen.Size = new System.Drawing.Size(241, 22);
    cxFreeIconDivTen.TabIndex = 6;
    cxFreeIconDivTen.Text = "多数時は 1/10 にして文字修飾を変える";
    cxFreeIconDivTen.CheckedChanged += cxDivTen_CheckedChanged;
    // 
    // btFreeFontMany
    // 
    btFreeFontMany.Location = new System.Drawing.Point(58, 136);
    btFreeFontMany.Name = "btFreeFontMany";
    btFreeFontMany.Size = new System.Drawing.Size(280, 26);
    btFreeFontMany.TabIndex = 17;
    btFreeFontMany.UseVisualStyleBackColor = true;
    btFreeFontMany.Click += btFont_Click;
    // 
    // laFreeFontMany
    // 
    laFreeFontMany.AutoSize = true;
    laFreeFontMany.Location = new System.Drawing.Point(12, 140);
    laFreeFontMany.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laFreeFontMany.Name = "laFreeFontMany";
    laFreeFontMany.Size = new System.Drawing.Size(44, 18);
    laFreeFontMany.TabIndex = 16;
    laFreeFontMany.Text = "多数時";
    // 
    // cmFreeIconNum
    // 
    cmFreeIconNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmFreeIconNum.FormattingEnabled = true;
    cmFreeIconNum.IntegralHeight = false;
    cmFreeIconNum.Location = new System.Drawing.Point(58, 23);
    cmFreeIconNum.MaxDropDownItems = 13;
    cmFreeIconNum.Name = "cmFreeIconNum";
    cmFreeIconNum.Size = new System.Drawing.Size(113, 26);
    cmFreeIconNum.TabIndex = 1;
    cmFreeIconNum.SelectedIndexChanged += cmFreeIconNum_SelectedIndexChanged;
    // 
    // btFreeIconColor
    // 
    btFreeIconColor.BackColor = System.Drawing.SystemColors.ControlDark;
    btFreeIconColor.ForeColor = System.Drawing.SystemColors.Control;
    btFreeIconColor.Location = new System.Drawing.Point(344, 103);
    btFreeIconColor.Name = "btFreeIconColor";
    btFreeIconColor.Size = new System.Drawing.Size(55, 28);
    btFreeIconColor.TabIndex = 15;
    btFreeIconColor.Text = "文字色";
    btFreeIconColor.UseVisualStyleBackColor = false;
    btFreeIconColor.Click += btColor_Click;
    // 
    // btFreeFont
    // 
    btFreeFont.Location = new System.Drawing.Point(58, 104);
    btFreeFont.Name = "btFreeFont";
    btFreeFont.Size = new System.Drawing.Size(280, 26);
    btFreeFont.TabIndex = 14;
    btFreeFont.UseVisualStyleBackColor = true;
    btFreeFont.Click += btFont_Click;
    // 
    // btFreeIconManyColor
    // 
    btFreeIconManyColor.BackColor = System.Drawing.SystemColors.ControlDark;
    btFreeIconManyColor.ForeColor = System.Drawing.SystemColors.Control;
    btFreeIconManyColor.Location = new System.Drawing.Point(344, 135);
    btFreeIconManyColor.Name = "btFreeIconManyColor";
    btFreeIconManyColor.Size = new System.Drawing.Size(55, 28);
    btFreeIconManyColor.TabIndex = 18;
    btFreeIconManyColor.Text = "文字色";
    btFreeIconManyColor.UseVisualStyleBackColor = false;
    btFreeIconManyColor.Click += btColor_Click;
    // 
    // laFreeFont
    // 
    laFreeFont.AutoSize = true;
    laFreeFont.Location = new System.Drawing.Point(12, 108);
    laFreeFont.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laFreeFont.Name = "laFreeFont";
    laFreeFont.Size = new System.Drawing.Size(44, 18);
    laFreeFont.TabIndex = 13;
    laFreeFont.Text = "少数時";
    // 
    // tbFreeIconMany
    // 
    tbFreeIconMany.Location = new System.Drawing.Point(345, 24);
    tbFreeIconMany.MaxLength = 16;
    tbFreeIconMany.Name = "tbFreeIconMany";
    tbFreeIconMany.Size = new System.Drawing.Size(53, 25);
    tbFreeIconMany.TabIndex = 5;
    tbFreeIconMany.Text = "M";
    tbFreeIconMany.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // laFreeIconManyText
    // 
    laFreeIconManyText.AutoSize = true;
    laFreeIconManyText.Location = new System.Drawing.Point(286, 28);
    laFreeIconManyText.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laFreeIconManyText.Name = "laFreeIconManyText";
    laFreeIconManyText.Size = new System.Drawing.Size(56, 18);
    laFreeIconManyText.TabIndex = 4;
    laFreeIconManyText.Text = "多数表示";
    // 
    // laFreeIconMany
    // 
    laFreeIconMany.AutoSize = true;
    laFreeIconMany.Location = new System.Drawing.Point(178, 28);
    laFreeIconMany.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laFreeIconMany.Name = "laFreeIconMany";
    laFreeIconMany.Size = new System.Drawing.Size(32, 18);
    laFreeIconMany.TabIndex = 2;
    laFreeIconMany.Text = "閾値";
    // 
    // nudFreeIconMany
    // 
    nudFreeIconMany.ImeMode = System.Windows.Forms.ImeMode.Disable;
    nudFreeIconMany.Location = new System.Drawing.Point(213, 24);
    nudFreeIconMany.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
    nudFreeIconMany.Name = "nudFreeIconMany";
    nudFreeIconMany.Size = new System.Drawing.Size(65, 25);
    nudFreeIconMany.TabIndex = 3;
    nudFreeIconMany.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    nudFreeIconMany.ThousandsSeparator = true;
    nudFreeIconMany.Value = new decimal(new int[] { 100, 0, 0, 0 });
    // 
    // laEdgeSoftness
    // 
    laEdgeSoftness.AutoSize = true;
    laEdgeSoftness.Location = new System.Drawing.Point(178, 76);
    laEdgeSoftness.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laEdgeSoftness.Name = "laEdgeSoftness";
    laEdgeSoftness.Size = new System.Drawing.Size(32, 18);
    laEdgeSoftness.TabIndex = 19;
    laEdgeSoftness.Text = "ぼけ";
    // 
    // laEdgeDistance
    // 
    laEdgeDistance.AutoSize = true;
    laEdgeDistance.Location = new System.Drawing.Point(72, 77);
    laEdgeDistance.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laEdgeDistance.Name = "laEdgeDistance";
    laEdgeDistance.Size = new System.Drawing.Size(32, 18);
    laEdgeDistance.TabIndex = 9;
    laEdgeDistance.Text = "距離";
    // 
    // cxEdgeColor
    // 
    cxEdgeColor.AutoSize = true;
    cxEdgeColor.Location = new System.Drawing.Point(295, 76);
    cxEdgeColor.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
    cxEdgeColor.Name = "cxEdgeColor";
    cxEdgeColor.Size = new System.Drawing.Size(51, 22);
    cxEdgeColor.TabIndex = 11;
    cxEdgeColor.Text = "指定";
    cxEdgeColor.CheckedChanged += cxEdgeColor_CheckedChanged;
    // 
    // grIconNum
    // 
    grIconNum.Controls.Add(cxDivTen);
    grIconNum.Controls.Add(laIconNum);
    grIconNum.Controls.Add(btIconFontMany);
    grIconNum.Controls.Add(laIconFontMany);
    grIconNum.Controls.Add(btIconColor);
    grIconNum.Controls.Add(laIconMany);
    grIconNum.Controls.Add(btIconFont);
    grIconNum.Controls.Add(laIconFont);
    grIconNum.Controls.Add(tbIconMany);
    grIconNum.Controls.Add(btIconManyColor);
    grIconNum.Controls.Add(nudIconMany);
    grIconNum.Controls.Add(laIconManyText);
    grIconNum.Controls.Add(cmIconNum);
    grIconNum.Location = new System.Drawing.Point(8, 9);
    grIconNum.Name = "grIconNum";
    grIconNum.Size = new System.Drawing.Size(405, 142);
    grIconNum.TabIndex = 0;
    grIconNum.TabStop = false;
    grIconNum.Text = "通知領域アイコンの数値";
    // 
    // laIconNum
    // 
    laIconNum.AutoSize = true;
    laIconNum.Location = new System.Drawing.Point(12, 28);
    laIconNum.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laIconNum.Name = "laIconNum";
    laIconNum.Size = new System.Drawing.Size(32, 18);
    laIconNum.TabIndex = 0;
    laIconNum.Text = "内容";
    // 
    // btIconFontMany
    // 
    btIconFontMany.Location = new System.Drawing.Point(58, 109);
    btIconFontMany.Name = "btIconFontMany";
    btIconFontMany.Size = new System.Drawing.Size(280, 26);
    btIconFontMany.TabIndex = 11;
    btIconFontMany.UseVisualStyleBackColor = true;
    btIconFontMany.Click += btFont_Click;
    // 
    // laIconFontMany
    // 
    laIconFontMany.AutoSize = true;
    laIconFontMany.Location = new System.Drawing.Point(12, 111);
    laIconFontMany.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laIconFontMany.Name = "laIconFontMany";
    laIconFontMany.Size = new System.Drawing.Size(44, 18);
    laIconFontMany.TabIndex = 10;
    laIconFontMany.Text = "多数時";
    // 
    // btIconColor
    // 
    btIconColor.BackColor = System.Drawing.SystemColors.ControlDark;
    btIconColor.ForeColor = System.Drawing.SystemColors.Control;
    btIconColor.Location = new System.Drawing.Point(344, 76);
    btIconColor.Name = "btIconColor";
    btIconColor.Size = new System.Drawing.Size(55, 28);
    btIconColor.TabIndex = 9;
    btIconColor.Text = "文字色";
    btIconColor.UseVisualStyleBackColor = false;
    btIconColor.Click += btColor_Click;
    // 
    // laIconMany
    // 
    laIconMany.AutoSize = true;
    laIconMany.Location = new System.Drawing.Point(178, 28);
    laIconMany.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laIconMany.Name = "laIconMany";
    laIconMany.Size = new System.Drawing.Size(32, 18);
    laIconMany.TabIndex = 2;
    laIconMany.Text = "閾値";
    // 
    // btIconFont
    // 
    btIconFont.Location = new System.Drawing.Point(58, 77);
    btIconFont.Name = "btIconFont";
    btIconFont.Size = new System.Drawing.Size(280, 26);
    btIconFont.TabIndex = 8;
    btIconFont.UseVisualStyleBackColor = true;
    btIconFont.Click += btFont_Click;
    // 
    // laIconFont
    // 
    laIconFont.AutoSize = true;
    laIconFont.Location = new System.Drawing.Point(12, 81);
    laIconFont.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laIconFont.Name = "laIconFont";
    laIconFont.Size = new System.Drawing.Size(44, 18);
    laIconFont.TabIndex = 7;
    laIconFont.Text = "少数時";
    // 
    // tbIconMany
    // 
    tbIconMany.Location = new System.Drawing.Point(345, 25);
    tbIconMany.MaxLength = 16;
    tbIconMany.Name = "tbIconMany";
    tbIconMany.Size = new System.Drawing.Size(53, 25);
    tbIconMany.TabIndex = 5;
    tbIconMany.Text = "M";
    tbIconMany.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // btIconManyColor
    // 
    btIconManyColor.BackColor = System.Drawing.SystemColors.ControlDark;
    btIconManyColor.ForeColor = System.Drawing.SystemColors.Control;
    btIconManyColor.Location = new System.Drawing.Point(344, 108);
    btIconManyColor.Name = "btIconManyColor";
    btIconManyColor.Size = new System.Drawing.Size(55, 28);
    btIconManyColor.TabIndex = 12;
    btIconManyColor.Text = "文字色";
    btIconManyColor.UseVisualStyleBackColor = false;
    btIconManyColor.Click += btColor_Click;
    // 
    // nudIconMany
    // 
    nudIconMany.ImeMode = System.Windows.Forms.ImeMode.Disable;
    nudIconMany.Location = new System.Drawing.Point(213, 24);
    nudIconMany.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
    nudIconMany.Name = "nudIconMany";
    nudIconMany.Size = new System.Drawing.Size(65, 25);
    nudIconMany.TabIndex = 3;
    nudIconMany.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    nudIconMany.ThousandsSeparator = true;
    nudIconMany.Value = new decimal(new int[] { 100, 0, 0, 0 });
    // 
    // laIconManyText
    // 
    laIconManyText.AutoSize = true;
    laIconManyText.Location = new System.Drawing.Point(286, 28);
    laIconManyText.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laIconManyText.Name = "laIconManyText";
    laIconManyText.Size = new System.Drawing.Size(56, 18);
    laIconManyText.TabIndex = 4;
    laIconManyText.Text = "多数表示";
    // 
    // cmIconNum
    // 
    cmIconNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmIconNum.FormattingEnabled = true;
    cmIconNum.IntegralHeight = false;
    cmIconNum.Location = new System.Drawing.Point(59, 23);
    cmIconNum.MaxDropDownItems = 13;
    cmIconNum.Name = "cmIconNum";
    cmIconNum.Size = new System.Drawing.Size(113, 26);
    cmIconNum.TabIndex = 1;
    cmIconNum.SelectedIndexChanged += cmIconNum_SelectedIndexChanged;
    // 
    // laDivTenStyle
    // 
    laDivTenStyle.AutoSize = true;
    laDivTenStyle.Location = new System.Drawing.Point(6, 341);
    laDivTenStyle.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laDivTenStyle.Name = "laDivTenStyle";
    laDivTenStyle.Size = new System.Drawing.Size(162, 18);
    laDivTenStyle.TabIndex = 2;
    laDivTenStyle.Text = "多数時 1/10 設定の文字修飾";
    // 
    // cxDivTenStrikeout
    // 
    cxDivTenStrikeout.AutoSize = true;
    cxDivTenStrikeout.Location = new System.Drawing.Point(350, 340);
    cxDivTenStrikeout.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
    cxDivTenStrikeout.Name = "cxDivTenStrikeout";
    cxDivTenStrikeout.Size = new System.Drawing.Size(63, 22);
    cxDivTenStrikeout.TabIndex = 6;
    cxDivTenStrikeout.Text = "取消線";
    cxDivTenStrikeout.UseVisualStyleBackColor = true;
    // 
    // cxDivTenUnderline
    // 
    cxDivTenUnderline.AutoSize = true;
    cxDivTenUnderline.Location = new System.Drawing.Point(295, 340);
    cxDivTenUnderline.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
    cxDivTenUnderline.Name = "cxDivTenUnderline";
    cxDivTenUnderline.Size = new System.Drawing.Size(51, 22);
    cxDivTenUnderline.TabIndex = 5;
    cxDivTenUnderline.Text = "下線";
    cxDivTenUnderline.UseVisualStyleBackColor = true;
    // 
    // cxDivTenItalic
    // 
    cxDivTenItalic.AutoSize = true;
    cxDivTenItalic.Location = new System.Drawing.Point(240, 340);
    cxDivTenItalic.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
    cxDivTenItalic.Name = "cxDivTenItalic";
    cxDivTenItalic.Size = new System.Drawing.Size(51, 22);
    cxDivTenItalic.TabIndex = 4;
    cxDivTenItalic.Text = "斜体";
    cxDivTenItalic.UseVisualStyleBackColor = true;
    // 
    // cxDivTenBold
    // 
    cxDivTenBold.AutoSize = true;
    cxDivTenBold.Location = new System.Drawing.Point(185, 340);
    cxDivTenBold.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
    cxDivTenBold.Name = "cxDivTenBold";
    cxDivTenBold.Size = new System.Drawing.Size(51, 22);
    cxDivTenBold.TabIndex = 3;
    cxDivTenBold.Text = "太字";
    cxDivTenBold.UseVisualStyleBackColor = true;
    // 
    // tpInfo
    // 
    tpInfo.Controls.Add(cxInfoBottomMost);
    tpInfo.Controls.Add(cxInfoTopMost);
    tpInfo.Controls.Add(cxAlignRight);
    tpInfo.Controls.Add(cxInfoDesktop);
    tpInfo.Controls.Add(cxNewOld);
    tpInfo.Controls.Add(laInfoTt);
    tpInfo.Controls.Add(cxInfoBorder);
    tpInfo.Controls.Add(cxPercent);
    tpInfo.Controls.Add(cxLineEnd);
    tpInfo.Controls.Add(btTextDefault);
    tpInfo.Controls.Add(tbText);
    tpInfo.Controls.Add(cxFreeSpace);
    tpInfo.Controls.Add(laText);
    tpInfo.Controls.Add(cmText);
    tpInfo.Controls.Add(laInfoClick);
    tpInfo.Controls.Add(cmInfoClickBt);
    tpInfo.Controls.Add(cmInfoClick);
    tpInfo.Controls.Add(btInfoColor);
    tpInfo.Controls.Add(label4);
    tpInfo.Controls.Add(btInfoFont);
    tpInfo.Controls.Add(cmInfoPos);
    tpInfo.Controls.Add(laInfoPos);
    tpInfo.Controls.Add(nudInfoPosX);
    tpInfo.Controls.Add(nudInfoPosY);
    tpInfo.Controls.Add(laInfoPosX);
    tpInfo.Controls.Add(laInfoPosY);
    tpInfo.Controls.Add(label5);
    tpInfo.Controls.Add(cmSpaceFmt);
    tpInfo.Controls.Add(cmSpaceDigit);
    tpInfo.Controls.Add(laSpaceDigit);
    tpInfo.Controls.Add(laSizeFormat);
    tpInfo.Controls.Add(laDateDigit);
    tpInfo.Controls.Add(cmDateFormat);
    tpInfo.Controls.Add(laDateFormat);
    tpInfo.Controls.Add(cmSizeFmt);
    tpInfo.Controls.Add(cmDateDigit);
    tpInfo.Controls.Add(cmSizeDigit);
    tpInfo.Controls.Add(laSizeDigit);
    tpInfo.Location = new System.Drawing.Point(4, 27);
    tpInfo.Name = "tpInfo";
    tpInfo.Size = new System.Drawing.Size(421, 403);
    tpInfo.TabIndex = 3;
    tpInfo.Text = "表示詳細";
    tpInfo.UseVisualStyleBackColor = true;
    // 
    // cxInfoBottomMost
    // 
    cxInfoBottomMost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    cxInfoBottomMost.AutoSize = true;
    cxInfoBottomMost.Font = new System.Drawing.Font("メイリオ", 9F);
    cxInfoBottomMost.Location = new System.Drawing.Point(293, 18);
    cxInfoBottomMost.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxInfoBottomMost.Name = "cxInfoBottomMost";
    cxInfoBottomMost.Size = new System.Drawing.Size(123, 22);
    cxInfoBottomMost.TabIndex = 1;
    cxInfoBottomMost.Text = "最背面に表示する";
    cxInfoBottomMost.UseVisualStyleBackColor = false;
    cxInfoBottomMost.CheckedChanged += cxInfoBottomMost_CheckedChanged;
    // 
    // cxInfoTopMost
    // 
    cxInfoTopMost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    cxInfoTopMost.AutoSize = true;
    cxInfoTopMost.BackColor = System.Drawing.SystemColors.ControlLightLight;
    cxInfoTopMost.Font = new System.Drawing.Font("メイリオ", 9F);
    cxInfoTopMost.Location = new System.Drawing.Point(293, 42);
    cxInfoTopMost.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxInfoTopMost.Name = "cxInfoTopMost";
    cxInfoTopMost.Size = new System.Drawing.Size(123, 22);
    cxInfoTopMost.TabIndex = 3;
    cxInfoTopMost.Text = "最前面に表示する";
    cxInfoTopMost.UseVisualStyleBackColor = false;
    cxInfoTopMost.CheckedChanged += cxInfoTopMost_CheckedChanged;
    // 
    // laInfoTt
    // 
    laInfoTt.AutoSize = true;
    laInfoTt.ForeColor = System.Drawing.SystemColors.ControlDark;
    laInfoTt.Location = new System.Drawing.Point(11, 278);
    laInfoTt.Name = "laInfoTt";
    laInfoTt.Size = new System.Drawing.Size(382, 18);
    laInfoTt.TabIndex = 28;
    laInfoTt.Text = "“固定位置” 以外では、縦と横には内側へのオフセットを指定します。";
    // 
    // cxPercent
    // 
    cxPercent.AutoSize = true;
    cxPercent.Location = new System.Drawing.Point(14, 90);
    cxPercent.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxPercent.Name = "cxPercent";
    cxPercent.Size = new System.Drawing.Size(303, 22);
    cxPercent.TabIndex = 5;
    cxPercent.Text = "ごみ箱の残り容量と空き容量には使用率も表示する";
    cxPercent.UseVisualStyleBackColor = true;
    // 
    // cxLineEnd
    // 
    cxLineEnd.AutoSize = true;
    cxLineEnd.Location = new System.Drawing.Point(14, 66);
    cxLineEnd.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxLineEnd.Name = "cxLineEnd";
    cxLineEnd.Size = new System.Drawing.Size(315, 22);
    cxLineEnd.TabIndex = 4;
    cxLineEnd.Text = "空き容量は個別扱いではドライブレター行に表示する";
    cxLineEnd.UseVisualStyleBackColor = true;
    // 
    // btTextDefault
    // 
    btTextDefault.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
    btTextDefault.Location = new System.Drawing.Point(355, 334);
    btTextDefault.Name = "btTextDefault";
    btTextDefault.Size = new System.Drawing.Size(54, 27);
    btTextDefault.TabIndex = 35;
    btTextDefault.Text = "既定";
    btTextDefault.UseVisualStyleBackColor = false;
    btTextDefault.Click += btTextDefault_Click;
    // 
    // tbText
    // 
    tbText.Location = new System.Drawing.Point(212, 335);
    tbText.MaxLength = 16;
    tbText.Name = "tbText";
    tbText.Size = new System.Drawing.Size(137, 25);
    tbText.TabIndex = 34;
    tbText.TextChanged += tbText_TextChanged;
    // 
    // laText
    // 
    laText.AutoSize = true;
    laText.Location = new System.Drawing.Point(11, 338);
    laText.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laText.Name = "laText";
    laText.Size = new System.Drawing.Size(56, 18);
    laText.TabIndex = 32;
    laText.Text = "テキスト";
    // 
    // cmText
    // 
    cmText.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmText.FormattingEnabled = true;
    cmText.IntegralHeight = false;
    cmText.Location = new System.Drawing.Point(71, 335);
    cmText.MaxDropDownItems = 13;
    cmText.Name = "cmText";
    cmText.Size = new System.Drawing.Size(134, 26);
    cmText.TabIndex = 33;
    cmText.SelectedIndexChanged += cmText_SelectedIndexChanged;
    // 
    // laInfoClick
    // 
    laInfoClick.AutoSize = true;
    laInfoClick.Location = new System.Drawing.Point(11, 369);
    laInfoClick.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laInfoClick.Name = "laInfoClick";
    laInfoClick.Size = new System.Drawing.Size(44, 18);
    laInfoClick.TabIndex = 36;
    laInfoClick.Text = "マウス";
    laInfoClick.DoubleClick += laInfoClick_DoubleClick;
    // 
    // cmInfoClickBt
    // 
    cmInfoClickBt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmInfoClickBt.FormattingEnabled = true;
    cmInfoClickBt.IntegralHeight = false;
    cmInfoClickBt.Location = new System.Drawing.Point(71, 366);
    cmInfoClickBt.MaxDropDownItems = 13;
    cmInfoClickBt.Name = "cmInfoClickBt";
    cmInfoClickBt.Size = new System.Drawing.Size(134, 26);
    cmInfoClickBt.TabIndex = 37;
    cmInfoClickBt.SelectedIndexChanged += cmInfoClickBt_SelectedIndexChanged;
    // 
    // cmInfoClick
    // 
    cmInfoClick.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmInfoClick.FormattingEnabled = true;
    cmInfoClick.IntegralHeight = false;
    cmInfoClick.Items.AddRange(new object[] { " 何もしない", "", " ごみ箱情報を閉じる", " ごみ箱を開く", " 設定画面を開く", " 設定画面表示切替", " メニューを表示する", " ごみ箱個別切替", " アイコン表示切替", " 全メニュー表示切替", " 最近の削除を消す", " 最近の削除を戻す", " ごみ箱情報を更新する", " 透明時背景色を設定する", " 透明時背景色を設定する＊", " 説明書を開く", " 終了する", " 再起動する" });
    cmInfoClick.Location = new System.Drawing.Point(212, 366);
    cmInfoClick.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
    cmInfoClick.MaxDropDownItems = 13;
    cmInfoClick.Name = "cmInfoClick";
    cmInfoClick.Size = new System.Drawing.Size(196, 26);
    cmInfoClick.TabIndex = 38;
    cmInfoClick.SelectedIndexChanged += cmInfoClick_SelectedIndexChanged;
    // 
    // label4
    // 
    label4.AutoSize = true;
    label4.Location = new System.Drawing.Point(11, 308);
    label4.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    label4.Name = "label4";
    label4.Size = new System.Drawing.Size(56, 18);
    label4.TabIndex = 29;
    label4.Text = "フォント";
    // 
    // btInfoFont
    // 
    btInfoFont.Location = new System.Drawing.Point(70, 304);
    btInfoFont.Name = "btInfoFont";
    btInfoFont.Size = new System.Drawing.Size(280, 26);
    btInfoFont.TabIndex = 30;
    btInfoFont.UseVisualStyleBackColor = true;
    btInfoFont.Click += btFont_Click;
    // 
    // cmInfoPos
    // 
    cmInfoPos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmInfoPos.FormattingEnabled = true;
    cmInfoPos.IntegralHeight = false;
    cmInfoPos.Items.AddRange(new object[] { " 固定位置", " 左上", " 右上", " 左下", " 右下", " 中心" });
    cmInfoPos.Location = new System.Drawing.Point(71, 248);
    cmInfoPos.MaxDropDownItems = 13;
    cmInfoPos.Name = "cmInfoPos";
    cmInfoPos.Size = new System.Drawing.Size(134, 26);
    cmInfoPos.TabIndex = 23;
    cmInfoPos.SelectedIndexChanged += cmInfoPos_SelectedIndexChanged;
    cmInfoPos.VisibleChanged += cmInfoPos_VisibleChanged;
    // 
    // laInfoPos
    // 
    laInfoPos.AutoSize = true;
    laInfoPos.Location = new System.Drawing.Point(11, 251);
    laInfoPos.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laInfoPos.Name = "laInfoPos";
    laInfoPos.Size = new System.Drawing.Size(56, 18);
    laInfoPos.TabIndex = 22;
    laInfoPos.Text = "表示位置";
    // 
    // nudInfoPosX
    // 
    nudInfoPosX.ImeMode = System.Windows.Forms.ImeMode.Disable;
    nudInfoPosX.Location = new System.Drawing.Point(243, 249);
    nudInfoPosX.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
    nudInfoPosX.Minimum = new decimal(new int[] { 30000, 0, 0, int.MinValue });
    nudInfoPosX.Name = "nudInfoPosX";
    nudInfoPosX.Size = new System.Drawing.Size(65, 25);
    nudInfoPosX.TabIndex = 25;
    nudInfoPosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    nudInfoPosX.ThousandsSeparator = true;
    // 
    // nudInfoPosY
    // 
    nudInfoPosY.ImeMode = System.Windows.Forms.ImeMode.Disable;
    nudInfoPosY.Location = new System.Drawing.Point(343, 249);
    nudInfoPosY.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
    nudInfoPosY.Minimum = new decimal(new int[] { 30000, 0, 0, int.MinValue });
    nudInfoPosY.Name = "nudInfoPosY";
    nudInfoPosY.Size = new System.Drawing.Size(65, 25);
    nudInfoPosY.TabIndex = 27;
    nudInfoPosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    nudInfoPosY.ThousandsSeparator = true;
    // 
    // laInfoPosX
    // 
    laInfoPosX.AutoSize = true;
    laInfoPosX.Location = new System.Drawing.Point(220, 251);
    laInfoPosX.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laInfoPosX.Name = "laInfoPosX";
    laInfoPosX.Size = new System.Drawing.Size(20, 18);
    laInfoPosX.TabIndex = 24;
    laInfoPosX.Text = "横";
    laInfoPosX.Click += laInfoPos_Click;
    // 
    // laInfoPosY
    // 
    laInfoPosY.AutoSize = true;
    laInfoPosY.Location = new System.Drawing.Point(320, 251);
    laInfoPosY.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laInfoPosY.Name = "laInfoPosY";
    laInfoPosY.Size = new System.Drawing.Size(20, 18);
    laInfoPosY.TabIndex = 26;
    laInfoPosY.Text = "縦";
    laInfoPosY.Click += laInfoPos_Click;
    // 
    // label5
    // 
    label5.AutoSize = true;
    label5.Location = new System.Drawing.Point(11, 179);
    label5.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    label5.Name = "label5";
    label5.Size = new System.Drawing.Size(68, 18);
    label5.TabIndex = 14;
    label5.Text = "容量の書式";
    // 
    // cmSpaceFmt
    // 
    cmSpaceFmt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmSpaceFmt.FormattingEnabled = true;
    cmSpaceFmt.IntegralHeight = false;
    cmSpaceFmt.Location = new System.Drawing.Point(94, 176);
    cmSpaceFmt.MaxDropDownItems = 13;
    cmSpaceFmt.Name = "cmSpaceFmt";
    cmSpaceFmt.Size = new System.Drawing.Size(191, 26);
    cmSpaceFmt.TabIndex = 15;
    cmSpaceFmt.SelectedIndexChanged += cmSpaceFmt_SelectedIndexChanged;
    // 
    // cmSpaceDigit
    // 
    cmSpaceDigit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    cmSpaceDigit.FormattingEnabled = true;
    cmSpaceDigit.IntegralHeight = false;
    cmSpaceDigit.Items.AddRange(new object[] { "　1", "　2", "　3", "　4", "　5", "　6", "　7" });
    cmSpaceDigit.Location = new System.Drawing.Point(355, 176);
    cmSpaceDigit.MaxDropDownItems = 13;
    cmSpaceDigit.Name = "cmSpaceDigit";
    cmSpaceDigit.Size = new System.Drawing.Size(53, 26);
    cmSpaceDigit.TabIndex = 17;
    // 
    // laSpaceDigit
    // 
    laSpaceDigit.AutoSize = true;
    laSpaceDigit.Location = new System.Drawing.Point(296, 179);
    laSpaceDigit.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
    laSpaceDigit.Name = "laSpaceDigit";
    laSpaceDigit.Size = new System.Drawing.Size(56, 18);
    laSpaceDigit.TabIndex = 16;
    laSpaceDigit.Text = "最少桁数";
    // 
    // tpMenu
    // 
    tpMenu.Controls.Add(lvMenu);
    tpMenu.Controls.Add(cxMenuExDigit);
    tpMenu.Controls.Add(cxMenuAll);
    tpMenu.Controls.Add(cxNewReverse);
    tpMenu.Controls.Add(cxShortCut);
    tpMenu.Controls.Add(tbMenuObject);
    tpMenu.Controls.Add(cxMenuWithSize);
    tpMenu.Controls.Add(laMenuObject);
    tpMenu.Controls.Add(cxMenuShallow);
    tpMenu.Controls.Add(laMenu);
    tpMenu.Location = new System.Drawing.Point(4, 27);
    tpMenu.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    tpMenu.Name = "tpMenu";
    tpMenu.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
    tpMenu.Size = new System.Drawing.Size(421, 403);
    tpMenu.TabIndex = 1;
    tpMenu.Text = "メニュー詳細";
    tpMenu.UseVisualStyleBackColor = true;
    // 
    // lvMenu
    // 
    lvMenu.AllowDrop = true;
    lvMenu.CheckBoxes = true;
    lvMenu.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { colMenu });
    lvMenu.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
    lvMenu.HideSelection = false;
    lvMenu.Location = new System.Drawing.Point(222, 17);
    lvMenu.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    lvMenu.MultiSelect = false;
    lvMenu.Name = "lvMenu";
    lvMenu.Size = new System.Drawing.Size(190, 336);
    lvMenu.TabIndex = 6;
    lvMenu.UseCompatibleStateImageBehavior = false;
    lvMenu.View = System.Windows.Forms.View.Details;
    lvMenu.ItemDrag += lvMenu_ItemDrag;
    lvMenu.SelectedIndexChanged += lvMenu_SelectedIndexChanged;
    lvMenu.DragDrop += lvMenu_DragDrop;
    lvMenu.DragEnter += lvMenu_DragEnter;
    lvMenu.DragOver += lvMenu_DragOver;
    lvMenu.DragLeave += lvMenu_DragLeave;
    // 
    // colMenu
    // 
    colMenu.Text = "表示する項目と順序";
    colMenu.Width = 167;
    // 
    // cxMenuExDigit
    // 
    cxMenuExDigit.AutoSize = true;
    cxMenuExDigit.Location = new System.Drawing.Point(13, 96);
    cxMenuExDigit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxMenuExDigit.Name = "cxMenuExDigit";
    cxMenuExDigit.Size = new System.Drawing.Size(207, 22);
    cxMenuExDigit.TabIndex = 3;
    cxMenuExDigit.Text = "操作対象サイズ表示桁数を増やす";
    cxMenuExDigit.UseVisualStyleBackColor = true;
    // 
    // cxNewReverse
    // 
    cxNewReverse.AutoSize = true;
    cxNewReverse.Location = new System.Drawing.Point(13, 120);
    cxNewReverse.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxNewReverse.Name = "cxNewReverse";
    cxNewReverse.Size = new System.Drawing.Size(197, 40);
    cxNewReverse.TabIndex = 4;
    cxNewReverse.Text = "“新しい削除を...” では操作対象\r\nを逆順で表示する";
    cxNewReverse.UseVisualStyleBackColor = true;
    // 
    // cxShortCut
    // 
    cxShortCut.AutoSize = true;
    cxShortCut.Location = new System.Drawing.Point(13, 24);
    cxShortCut.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
    cxShortCut.Name = "cxShortCut";
    cxShortCut.Size = new System.Drawing.Size(183, 22);
    cxShortCut.TabIndex = 0;
    cxShortCut.Text = "ショートカット文字を付ける";
    cxShortCut.UseVisualStyleBackColor = true;
    cxShortCut.CheckedChanged += cxShortCut_CheckedChanged;
    // 
    // laMenu
    // 
    laMenu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    laMenu.ForeColor = System.Drawing.SystemColors.ControlDark;
    laMenu.Location = new System.Drawing.Point(14, 217);
    laMenu.Name = "laMenu";
    laMenu.Size = new System.Drawing.Size(204, 126);
    laMenu.TabIndex = 7;
    laMenu.Text = "•  項目の表示順序は、ドラッグ＆ドロップで設定します。\r\n•  \"説明書を開く\" と \"このアプリについて\" は一対です。表示順序は \"説明書を開く\" で設定します。両方表示させると親項目 \"ヘルプ\" でまとめます。";
    // 
    // btReset
    // 
    btReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
    btReset.Location = new System.Drawing.Point(16, 443);
    btReset.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
    btReset.Name = "btReset";
    btReset.Size = new System.Drawing.Size(100, 26);
    btReset.TabIndex = 1;
    btReset.Text = "リセット(&R)";
    btReset.UseVisualStyleBackColor = true;
    btReset.Click += btReset_Click;
    // 
    // tmClearApplyTooltip
    // 
    tmClearApplyTooltip.Interval = 5000;
    tmClearApplyTooltip.Tick += tmClearApplyTooltip_Tick;
    // 
    // ufSettings
    // 
    AcceptButton = btOK;
    AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
    CancelButton = btCancel;
    ClientSize = new System.Drawing.Size(431, 476);
    Controls.Add(btReset);
    Controls.Add(btCancel);
    Controls.Add(btOK);
    Controls.Add(tcSettings);
    Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
    HelpButton = true;
    Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "ufSettings";
    StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    Text = "RecycleBinC";
    HelpButtonClicked += ufSettings_HelpButtonClicked;
    FormClosing += ufSettings_FormClosing;
    Load += ufSettings_Load;
    Shown += ufSettings_Shown;
    VisibleChanged += ufSettings_VisibleChanged;
    KeyUp += Control_KeyUp;
    grDriveMode.ResumeLayout(false);
    grDriveMode.PerformLayout();
    tcSettings.ResumeLayout(false);
    tpGeneral.ResumeLayout(false);
    tpGeneral.PerformLayout();
    grExist.ResumeLayout(false);
    grExist.PerformLayout();
    tpIcon.ResumeLayout(false);
    tpIcon.PerformLayout();
    grFreeIconNum.ResumeLayout(false);
    grFreeIconNum.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(nudEdgeSoftness)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(nudEdgeDistance)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(nudFreeIconMany)).EndInit();
    grIconNum.ResumeLayout(false);
    grIconNum.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(nudIconMany)).EndInit();
    tpInfo.ResumeLayout(false);
    tpInfo.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(nudInfoPosX)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(nudInfoPosY)).EndInit();
    tpMenu.ResumeLayout(false);
    tpMenu.PerformLayout();
    ResumeLayout(false);
  }
}
}
