/*
 * Checks and applies the settings dialog, then handles the dialog's smaller events. btOK_Click
 * runs its checks in order: drive text, existence-display texts, click assignments, the
 * menu-object list, free-area icon size and the show-all option. On the first failure it returns
 * to the tab and control at fault. Only after every check passes does it copy the form's values
 * into Param, oFreeIcon and ufRecycleBinC statics while holding ufInfo.mTmHideUfInfo, then pushes
 * them to oUfRecyBin and oUfInfo. The rest covers dependent-control enabling, drive-spec
 * normalization, help, ini customization through an external editor, reset, and drag-and-drop
 * reordering of lvMenu.
 */
namespace RecycleBinC
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Library;

    public partial class ufSettings : Form
    {
        /// <summary>
        /// All checks run before the first write to Param or oFreeIcon, so a rejected entry leaves
        /// those values as they were. Each failure selects the tab holding the bad control, shows a
        /// message, focuses the control and returns.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            bool bFirst;
            object[] oaId;
            int iDrive;
            bool bEqual;
            int iTag;


            // bFirst records whether this apply keeps the dialog open. The flag is cleared at
            // once, so an early return from a failed check still uses it up.
            bFirst = bSettingsApply;
            bSettingsApply = false;

            //---	ドライブオプション

            for (iDrive = 0; iDrive < this.oRbDriveMode.Length; iDrive++) {
                // Finds the first checked radio button. If none is checked, iDrive ends at
                // oRbDriveMode.Length and is cast as is.
                if (this.oRbDriveMode[iDrive].Checked) {
                    break;
                }
            }
            // The index is cast straight to DriveMode, so the order of oRbDriveMode must match the
            // enum values; index 0 becomes the DriveMode whose value is 0.
            DriveMode eDriveMode = ( DriveMode )iDrive;

            // A local copy is normalized through ref, so tbDrive itself keeps the text as typed.
            string sDriveSpec = this.tbDrive.Text;
            // In DriveAll mode (its drive box is disabled) the drive text is neither checked nor
            // normalized, and Param.sDriveSpec is left unchanged below. A disabled spec is
            // therefore kept as it was, not cleared.
            string sMsgDrive = (eDriveMode == DriveMode.DriveAll) ? null : sTestDriveSpecAndNormalize(eDriveMode, ref sDriveSpec);
            // A non-null message means the drive text was rejected; the General tab is brought
            // forward and tbDrive gets focus.
            if( sMsgDrive != null ){
                this.tcSettings.SelectedTab = tpGeneral;
                MsgBoxA.MBox(this, sMsgDrive);
                this.tbDrive.Focus();
                return;
            }

            //---	存在/容量表示テキスト

            string[] saExistCxTb = new string[ 3 ];
            // saExistCxTb has three slots, later stored as Param.sExistOld, sExistSmall and
            // sExistFree in that order, so existCheckTextPairs must hold its checkbox/text pairs
            // in that order and number no more than three.
            for( int i = 0; i < this.existCheckTextPairs.Length; i++ ){
                Control[] cotr = this.existCheckTextPairs[ i ];
                CheckBox cx = ( CheckBox )cotr[0];
                Control tb = cotr[1];
                string s = tb.Text;
                // Only an enabled, checked box has its text trimmed and validated; otherwise the
                // raw text is stored as it is, so a disabled entry keeps whatever it held.
                if( cx.Enabled && cx.Checked ){
                    s = s.Trim();
                    // An empty trimmed value is reported before the format check, so
                    // bMenuTestAndNormalize never sees an empty string here.
                    sMsgDrive = (s.Length == 0) ? "「□ " + cx.Text + "」の値が入力されていません。" : null;
                    if( sMsgDrive == null ){
                        // bMenuTestAndNormalize can rewrite s through ref, so the stored value is
                        // the normalized form, not the typed one.
                        sMsgDrive = Param.bMenuTestAndNormalize(i == 0, ref s, true) ? null : "「□ " + cx.Text + "」の値に誤りがあります。" + "\r\n修正してください。";
                    }
                    if( sMsgDrive != null ){
                        this.tcSettings.SelectedTab = tpGeneral;
                        MsgBoxA.MBox(this, sMsgDrive);
                        tb.Focus();
                        return;
                    }
                }
                saExistCxTb[ i ] = s;
            }

            //--- アイコン上の操作

            bEqual = false;
            bool bOp3 = false;
            // Scans both click tables, icon and info display, for any button assigned EClick.Menu.
            // Each slot uses the pending choice in the combo's Tag array when it is set, else the
            // current assignment in eaClick or eaInfoClick.
            for( iTag = 0; iTag < 2; iTag++ ){
                ComboBox ts = ( iTag == 0 ) ? this.cmClickButton : this.cmInfoClickBt;
                oaId = ( object[] )ts.Tag;
                EClick[] eaClk = ( iTag == 0 ) ? ufRecycleBinC.eaClick : ufRecycleBinC.eaInfoClick;
                for( int i = 0; i < oaId.Length; i++ ){
                    // Untouched slots in oaId are null, so the ?? falls back to the live
                    // assignment: if the left click was not edited and is currently Menu, bEqual
                    // becomes true without any pending change.
                    bEqual = (oaId[i] ?? eaClk[i]).Equals(EClick.Menu);
                    if( bEqual ){
                        break;
                    }
                    // bOp3 notes that at least one slot was edited; only slots scanned before a
                    // Menu match can set it.
                    bOp3 |= ( oaId[ i ] != null );
                }
                if( bEqual ){
                    break;
                }
            }

            // Rejects the settings only when no slot maps to Menu and some click was edited. With
            // no pending edits the existing setup is accepted, even without Menu. The action name
            // in the message is the text of cmClick.Items[6].
            if( !bEqual && bOp3 ){
                MsgBoxA.MBox(this, "マウスのクリック時に「" + this.cmClick.Items[6].ToString().Trim() + "」が割り当てられていません。" + "\r\nこの設定では、ごみ箱のごみを操作できません。" + "\r\nアイコンまたは表示の何れかのクリック時に割り当ててください。" + "\r\n\r\n（どうしてもこの設定にしたい場合はカストマイズで可能です。）");
                return;
            }

            //--- 「ごみ」メニュー作成のごみ箱

            string sMenuObject = this.tbMenuObject.Text.Trim();
            // The menu-object list is required: an empty trimmed value stops on the Menu tab.
            if( sMenuObject.Length == 0 ){
                this.tcSettings.SelectedTab = this.tpMenu;
                MsgBoxA.MBox(this, "「" + this.laMenuObject.Text + "」が入力されていません。");
                this.tbMenuObject.Focus();
                return;
            }
            // Validates and normalizes sMenuObject in place; the normalized text is what
            // Param.sMenuObject later receives.
            if( !Param.bMenuTestAndNormalize(true, ref sMenuObject, false) ){
                this.tcSettings.SelectedTab = this.tpMenu;
                MsgBoxA.MBox(this, "「" + this.laMenuObject.Text + "」に誤りがあります。" + "\r\n修正してください。");
                this.tbMenuObject.Focus();
                return;
            }
            // Fills tsaMenuCheck from the list and returns a count in iMenuCheck, which bounds the
            // duplicate scan below.
            oUfRecyBin.SetClearTimeSpanList(sMenuObject, out int iMenuCheck, tsaMenuCheck);
            //---	「ごみ」メニュー作成のごみ箱 同一か
            bool bDup = false;
            // Compares every entry with each later one and reports only the first duplicate found.
            // For entries a, b, a the pair i=0, j=2 matches and the message names positions 1 and
            // 3. Yes goes back to editing; No keeps the duplicate and carries on.
            for( int i = 0; i < iMenuCheck; i++ ){
                for( int j = i + 1; j < iMenuCheck; j++ ){
                    bDup = tsaMenuCheck[ j ] == tsaMenuCheck[ i ];
                    if( bDup ){
                        var sMsg = $"「{this.laMenuObject.Text}」の {i + 1} 番目と {j + 1} 番目の値が重複しています。\n修正しますか？（このままでも動作には支障ありません。）";
                        this.tcSettings.SelectedTab = this.tpMenu;
                        if( MsgBoxA.MBox(this, sMsg, MsgBoxA.MBBtns.YesNo) == DialogResult.Yes ){
                            this.tbMenuObject.Focus();
                            return;
                        }
                        break;
                    }
                }
                // Leaves the outer loop too once a duplicate was accepted, so no second warning
                // appears.
                if( bDup ){
                    break;
                }
            }

            //--- フリーエリア アイコンサイズのテスト

            int iSizeFree = 0;
            // The free-area size comes from a combo whose text can be typed, so it must parse into
            // iSizeFree before anything is stored.
            if( !Param.bCnvFromStr( cmFreeIconSize.Text, ref iSizeFree ) ){
                this.tcSettings.SelectedTab = this.tpGeneral;
                MsgBoxA.MBox(this, "「" + laFreeIconSize.Text + "」の指定に誤りがあります。\n修正してください。");
                this.cmFreeIconSize.Focus();
                return;
            }

            //	ごみ箱内をすべて表示

            if( (int)this.cxMenuAll.CheckState != (int)CheckState.Unchecked ){
                // No warning is given when Param.baMenu[12] is false and the three-state value
                // equals the stored Param.eMenuAll. Otherwise the MenuAll row in lvMenu is
                // checked.
                if( !Param.baMenu[ 12 ] && this.cxMenuAll.CheckState == Param.eMenuAll ){
                    //	メニューの選択肢には表示されているが、項目が非表示であり、値も変わらない
                }
                else {
                    // If the MenuAll row is checked the loop ends quietly. Otherwise the user is
                    // warned that the option will not show as set; Yes continues the apply, No
                    // returns focus to cxMenuAll.
                    foreach (ListViewItem lvItem in this.lvMenu.Items) {
                        if (((CtMenu)lvItem.Tag) == CtMenu.MenuAll) {
                            if (lvItem.Checked) {
                                break;
                            }
                            tcSettings.SelectedTab = tpMenu;
                            // Indeterminate means a temporary display; it picks the wording of
                            // both halves of the warning.
                            var bTemporary = (this.cxMenuAll.CheckState == CheckState.Indeterminate);
                            var sMsg = "“" + this.cxMenuAll.Text + "” が" + (bTemporary ? "一時的表示に" : "") + "設定されましたが “" + lvMenu.Columns[0].Text + "” では非表示に設定されてます。" + (bTemporary ? "設定の効果がありません。" : "一度メニュー項目選択後は非表示になります。") + "\r\n" + "\n" + "このまま継続して良いですか。";
                            if (MsgBoxA.MBox(this, sMsg, MsgBoxA.MBBtns.YesNo) == DialogResult.Yes) {
                                break;
                            }
                            this.cxMenuAll.Focus();
                            return;
                        }
                    }
                }
            }

            //	ア）値一時保存

            ufInfo.mTmHideUfInfo.WaitOne();     //	ufInfo排他
            // Every write and refresh call from here to ReleaseMutex runs while holding
            // ufInfo.mTmHideUfInfo, so other threads that wait on the same mutex are held off
            // until the whole update is done.
            Param.eDriveMode = eDriveMode;
            // In DriveAll mode the stored drive spec is kept rather than replaced.
            if( eDriveMode != DriveMode.DriveAll ){
                Param.sDriveSpec = sDriveSpec;      //	一時保存排他。OK閉じ後も値保持排他
            }
            Param.bBinEach = this.cxBinEach.Checked;
            Param.bReportFail = this.cxReportFail.Checked;
            Param.bPriorityUse = this.cxPriorityUse.Checked;
            Param.bShowSize = this.cxShowSize.Checked;
            Param.eShowRemain = this.cxShowRemain.CheckState;
            Param.bPercent = this.cxPercent.Checked;
            Param.bAutoTransp = this.cxAutoTransp.Checked;
            Param.bNotifyIcon = this.cxIcon.Checked;
            Param.eIconEmpty = ( ResIcon )this.cmIconEmpty.SelectedIndex;
            Param.eIconNotEmpty = ( ResIcon )this.cmIconNotEmpty.SelectedIndex;
            Param.bDivTen = this.cxDivTen.Checked;

            // bFreeIconOld keeps the free-icon state from before this apply; StartIcon later uses
            // it to tell a newly enabled icon from one already shown.
            bool bFreeIconOld = Param.bFreeIcon;						//	複数動作があとで一括処理される為、フラグの集積が必要
            // bIniOp turns true when the free icon is newly enabled, leaves top-most order,
            // changes either image, or grows. For example, going from size 32 to 48 sets it, while
            // 48 to 32 does not.
            bool bIniOp = !Param.bFreeIcon && this.cxFreeIcon.Checked;	//	同上
            Param.bFreeIcon = this.cxFreeIcon.Checked;
            // Each bIniOp test reads oFreeIcon's old value, so it must stay ahead of the
            // assignment that follows it.
            bIniOp |= ( oFreeIcon.eZOrder == EZOrder.Top ) && !this.cxFreeIconTopMost.Checked;
            // Top-most wins if both boxes are checked; neither checked gives EZOrder.None.
            oFreeIcon.eZOrder = this.cxFreeIconTopMost.Checked ? EZOrder.Top : ( this.cxFreeIconBottomMost.Checked ? EZOrder.Bottom : EZOrder.None );
            bIniOp |= (oFreeIcon.eEmpty != (ResIcon)this.cmFreeIconEmpty.SelectedIndex) || (oFreeIcon.eNotEmpty != (ResIcon)this.cmFreeIconNotEmpty.SelectedIndex);
            oFreeIcon.eEmpty = ( ResIcon )this.cmFreeIconEmpty.SelectedIndex;
            oFreeIcon.eNotEmpty = ( ResIcon )this.cmFreeIconNotEmpty.SelectedIndex;
            bIniOp |= oFreeIcon.Size.Width < iSizeFree;
            oFreeIcon.Size.Width = iSizeFree;
            oFreeIcon.Size.Height = iSizeFree;
            oFreeIcon.bDivTen = this.cxFreeIconDivTen.Checked;
            // cxHere has three states: indeterminate or checked shows the icon here, but only
            // checked also sets oHere.bStart.
            oFreeIcon.bShowHere = this.cxHere.CheckState != CheckState.Unchecked;
            oHere.bStart = ( this.cxHere.CheckState == CheckState.Checked );

            Param.bExistOld = this.cxExistOld.Checked;
            // Each slot holds trimmed, normalized text for a checked box and the raw text
            // otherwise.
            Param.sExistOld = saExistCxTb[ 0 ];
            Param.ColorOld = this.btExistOld.ForeColor;
            Param.bExistSmall = this.cxExistSmall.Checked;
            Param.sExistSmall = saExistCxTb[ 1 ];
            Param.ColorSmall = this.btExistSmall.ForeColor;
            Param.bExistFree = this.cxExistFree.Checked;
            Param.sExistFree = saExistCxTb[ 2 ];
            Param.ColorFree = this.btExistFree.ForeColor;

            // SelectedIndex values are cast straight to IconNum and ResIcon, so combo item order
            // must follow those enums.
            Param.eIconNum = ( IconNum )this.cmIconNum.SelectedIndex;
            Param.iIconMany = ( int )this.nudIconMany.Value;
            Param.sIconMany = this.tbIconMany.Text;
            // Each font is taken from its button's Tag, and the color from a separate button's
            // ForeColor.
            GetFontFromTag( this.btIconFont, Param.oIconFont, true );
            Param.oIconFont.Color = this.btIconColor.ForeColor;
            GetFontFromTag( this.btIconFontMany, Param.oIconFontMany, true );
            Param.oIconFontMany.Color = this.btIconManyColor.ForeColor;

            oFreeIcon.eIconNum = ( IconNum )this.cmFreeIconNum.SelectedIndex;
            oFreeIcon.iMany = ( int )this.nudFreeIconMany.Value;
            oFreeIcon.sMany = this.tbFreeIconMany.Text;
            oFreeIcon.oEdge.eEdge = this.cxEdge.CheckState;
            oFreeIcon.oEdge.fDistance = ( float )this.nudEdgeDistance.Value;
            oFreeIcon.oEdge.fSoftness = ( float )this.nudEdgeSoftness.Value;
            oFreeIcon.oEdge.bFixColor = this.cxEdgeColor.Checked;
            oFreeIcon.oEdge.oColor = this.btEdgeColor.ForeColor;
            GetFontFromTag( this.btFreeFont, oFreeIcon.clFont, true );
            oFreeIcon.clFont.Color = this.btFreeIconColor.ForeColor;
            // The transparency key comes from the color button's BackColor only when a wallpaper
            // is set.
            if( ufRecycleBinC.sWallPaper != null ){
                oFreeIcon.oTranspKey = this.btFreeIconColor.BackColor;
            }
            GetFontFromTag( this.btFreeFontMany, oFreeIcon.clFontMany, true );
            oFreeIcon.clFontMany.Color = this.btFreeIconManyColor.ForeColor;

            //---	アイコンクリック操作

            oaId = ( object[] )this.cmClickButton.Tag;
            // Each GetClickSetg call uses the next Tag slot, so the order Left, Right, Middle, X1,
            // X2 must match the Tag array and eaClick.
            iTag = 0;
            GetClickSetg( oaId, iTag++, ref Param.eClickLeft, ufRecycleBinC.eaClick );
            GetClickSetg( oaId, iTag++, ref Param.eClickRight, ufRecycleBinC.eaClick );
            GetClickSetg( oaId, iTag++, ref Param.eClickMiddle, ufRecycleBinC.eaClick );
            GetClickSetg( oaId, iTag++, ref Param.eClickX1, ufRecycleBinC.eaClick );
            GetClickSetg( oaId, iTag++, ref Param.eClickX2, ufRecycleBinC.eaClick );
            ufRecycleBinC.SetMouseEnterEnable();

            //---	※ ToolStripButton ⇔ Menuの不具合があるので在庫を消しておく
            for (iTag = 0; iTag < ufRecycleBinC.eaClick.Length; iTag++) {
                ((object[])(this.cmClickButton.Tag))[iTag] = (object)null;
            }

            // The Tag array is emptied after storing, so every pending-change slot is null again.
            // The tooltip is rebuilt only when the dialog stays open.
            if (bFirst) {
                SetTooltipClick(this.cmClickButton, this.cmClick, ufRecycleBinC.eaClick);
            }



            //---	表示可能限定情報

            FontStyle oFS = FontStyle.Regular;
            // Style flags are ORed together; bold plus underline gives Bold | Underline, and
            // nothing checked gives Regular.
            if( this.cxDivTenBold.Checked ){
                oFS |= FontStyle.Bold;
            }
            if( this.cxDivTenItalic.Checked ){
                oFS |= FontStyle.Italic;
            }
            if( this.cxDivTenUnderline.Checked ){
                oFS |= FontStyle.Underline;
            }
            if( this.cxDivTenStrikeout.Checked ){
                oFS |= FontStyle.Strikeout;
            }
            Param.eDivTenStyle = oFS;

            Param.clSpace.eShow = cxFreeSpace.CheckState;
            Param.clSpace.bLineEnd = this.cxLineEnd.Checked;

            //--- 情報表示

            //	情報枠
            Param.eInfoBorder = cxInfoBorder.CheckState;
            Param.bNewOld = this.cxNewOld.Checked;
            Param.eAlignRight = cxAlignRight.CheckState;

            //	フォントと色と独立窓位置

            //---	フォント
            if( this.btInfoFont.Tag != null ){
                // When btInfoFont.Tag is null the current font is kept. Otherwise the old font is
                // captured before it is replaced so it can be disposed afterward; system fonts are
                // not disposed.
                Font oFont = Param.oInfoFont.Font;
                GetFontFromTag( this.btInfoFont, Param.oInfoFont, false );
                if( !oFont.IsSystemFont )
                    oFont.Dispose();
            }
            // Without the Desktop flag the colors set the normal info window's text and
            // background. With it the text color goes to the desktop setting, and the background
            // becomes the transparency color only when Image is also set.
            if( ( this.eInfoDesktop & EInfo.Desktop ) == 0 ){
                Param.oInfoFont.Color = this.btInfoColor.ForeColor;
                Param.oInfoBgColor = this.btInfoColor.BackColor;
            }
            else {
                Param.oDesktopFontColor = this.btInfoColor.ForeColor;
                if( ( this.eInfoDesktop & EInfo.Image ) != 0 ){
                    Param.oInfoTransp = this.btInfoColor.BackColor;
                }
            }

            Param.eInfoDesktop = this.eInfoDesktop;
            Param.eInfoPos = ( InfoPos )this.cmInfoPos.SelectedIndex;
            // The two position spinners serve three settings: desktop position when the desktop
            // box is not unchecked, fixed position for InfoPos.Fixed, else an offset. Only the
            // chosen pair is written; the others keep their old values.
            if( this.cxInfoDesktop.CheckState != CheckState.Unchecked ){
                Param.iDesktopPosX = ( int )this.nudInfoPosX.Value;
                Param.iDesktopPosY = ( int )this.nudInfoPosY.Value;
            }
            else if( Param.eInfoPos == InfoPos.Fixed ){
                Param.iInfoPosX = ( int )this.nudInfoPosX.Value;
                Param.iInfoPosY = ( int )this.nudInfoPosY.Value;
            }
            else {
                Param.iInfoOffsetX = ( int )this.nudInfoPosX.Value;
                Param.iInfoOffsetY = ( int )this.nudInfoPosY.Value;
            }

            //	情報詳細
            int iLen = Enum.GetValues(typeof(SizeFmt)).Length;
            // cmSizeFmt lists every SizeFmt twice: indexes below iLen use 1024-based units, the
            // rest the same formats at 1000. With iLen = 5, index 7 gives bSizeUnitB false and
            // format 2.
            iTag = this.cmSizeFmt.SelectedIndex;
            Param.bSizeUnitB = iTag < iLen;   //	1024分位 or 1000
            Param.eSizeFmt = ( SizeFmt )(Param.bSizeUnitB ? iTag : iTag - iLen);
            // Digit combo index 0 means one digit.
            Param.iLucidDigit = this.cmSizeDigit.SelectedIndex + 1;

            // cmSpaceFmt has an extra first item that copies the size settings. Other indexes are
            // shifted down by one and then split like cmSizeFmt. With iLen = 5, index 1 becomes
            // 1024-based format 0, and index 6 becomes 5, which is 1000-based format 0.
            iTag = this.cmSpaceFmt.SelectedIndex;
            Param.clSpace.bSizeFmt = iTag == 0;
            if( Param.clSpace.bSizeFmt ){
                Param.clSpace.bUnitB = Param.bSizeUnitB;
                Param.clSpace.eFormat = Param.eSizeFmt;
                Param.clSpace.iDigit = Param.iLucidDigit;
            }
            else {
                iTag--;
                Param.clSpace.bUnitB = iTag < iLen;   //	1024分位 or 1000
                Param.clSpace.eFormat = (SizeFmt)(Param.clSpace.bUnitB ? iTag : iTag - iLen);
                Param.clSpace.iDigit = this.cmSpaceDigit.SelectedIndex + 1;
            }

            // cmDateFormat's item order must follow DateFmt, since the index is cast directly.
            Param.eDateFmt = ( DateFmt )this.cmDateFormat.SelectedIndex;
            Param.iDateDigit = this.cmDateDigit.SelectedIndex + 1;
            ufRecycleBinC.SetDateFormatAgo();


            //---	テキスト
            cmText_SelectedIndexChanged( null, null );    //	※ この前段で表示項目の値を保存しておかないと更新前の値を保存する
            //		コンボボックスから別のコンボボックスに飛ぶのだから単に実行するだけでOK
            iTag = 0;
            // saText is read strictly in order, so these assignments must match its layout;
            // inserting an entry means shifting every read after it.
            Param.clText.BinName = saText[ iTag++ ];
            Param.clText.BraketL = saText[ iTag++ ];
            Param.clText.Drive = saText[ iTag++ ];
            Param.clText.ExDrive = saText[ iTag++ ];
            Param.clText.BraketR = saText[ iTag++ ];
            
            Param.clText.DriveSpec = saText[ iTag++ ];
            Param.clText.BinItems = saText[ iTag++ ];

            Param.clText.Delimiter = saText[ iTag++ ];
            // iTag2 marks where Month starts, so the four units Month, Day, Hour and Minute can be
            // copied into ufRecycleBinC.saDateUnit afterward.
            int iTag2 = iTag;
            Param.clText.Month = saText[ iTag++ ];
            Param.clText.Day = saText[ iTag++ ];
            Param.clText.Hour = saText[ iTag++ ];
            Param.clText.Minute = saText[ iTag++ ];
            Param.clText.Before = saText[ iTag++ ];
            Param.clText.WeekBefore = saText[ iTag++ ];
            Param.clText.DayBefore = saText[ iTag++ ];
            Param.clText.HourBefore = saText[ iTag++ ];
            Param.clText.MinuteBefore = saText[ iTag++ ];
            Param.clText.BinDateTo = saText[ iTag++ ];

            Param.clText.DriveSpace = saText[ iTag++ ];
            Param.clText.DriveSpaceMax = saText[ iTag++ ];
            Param.clText.DriveSpaceTotal = saText[ iTag++ ];
            Param.clText.Remain = saText[ iTag++ ];

            Param.clText.NukeOnDelete = saText[ iTag++ ];
            Param.clText.PerBraketL = saText[ iTag++ ];
            Param.clText.Percent = saText[ iTag++ ];
            Param.clText.PerBraketR = saText[ iTag++ ];

            for( int i = 0; i < 4; i++ ){
                ufRecycleBinC.saDateUnit[ i ] = saText[ iTag2 + i ];
            }

            //---	情報表示のクリック操作
            oaId = ( object[] )this.cmInfoClickBt.Tag;
            iTag = 0;
            GetClickSetg( oaId, iTag++, ref Param.eInfoClickLeft, ufRecycleBinC.eaInfoClick );
            GetClickSetg( oaId, iTag++, ref Param.eInfoClickRight, ufRecycleBinC.eaInfoClick );
            GetClickSetg( oaId, iTag++, ref Param.eInfoClickMiddle, ufRecycleBinC.eaInfoClick );
            GetClickSetg( oaId, iTag++, ref Param.eInfoClickX1, ufRecycleBinC.eaInfoClick );
            GetClickSetg( oaId, iTag++, ref Param.eInfoClickX2, ufRecycleBinC.eaInfoClick );
            Param.bInfoSwitch = bSetCmInfoClickKeepOpen(false);

            //---	※ ToolStripButton ⇔ Menuの不具合があるので在庫を消しておく
            for (iTag = 0; iTag < ufRecycleBinC.eaInfoClick.Length; iTag++) {
                ((object[])(this.cmInfoClickBt.Tag))[iTag] = (object)null;
            }

            if (bFirst) {
                SetTooltipClick(this.cmInfoClickBt, this.cmInfoClick, ufRecycleBinC.eaInfoClick);
            }

            //---	メニュー

            Param.bMenuShortCut = this.cxShortCut.Checked;
            Util.bMenuShortCut = Param.bMenuShortCut;
            Param.bMenuShallow = this.cxMenuShallow.Checked;
            Param.bMenuWithSize = this.cxMenuWithSize.Checked;
            Param.bMenuExDigit = this.cxMenuExDigit.Checked;
            // The extra-digit option means 2 digits in menu sizes, otherwise 1.
            ufRecycleBinC.iMenuLucidDigit = ( Param.bMenuExDigit ) ? 2 : 1;
            Param.bMenuNewReverse = this.cxNewReverse.Checked;
            Param.eMenuAll = this.cxMenuAll.CheckState;

            // lvMenu's current row order, which drag-and-drop may have changed, becomes
            // Param.eaMenu. baMenu is indexed by the CtMenu value, not by row, so an item's
            // visibility moves with it.
            for( int i = 0; i < lvMenu.Items.Count; i++ ){
                ListViewItem lvi = lvMenu.Items[ i ];
                CtMenu ct = ( CtMenu )lvi.Tag;
                Param.eaMenu[ i ] = ct;
                Param.baMenu[ ( int )ct ] = lvi.Checked;
            }

            Param.sMenuObject = sMenuObject;


            // With the dialog kept open, a confirmation tooltip shows on btOK and
            // tmClearApplyTooltip is started; otherwise the form is hidden.
            if (bFirst) {
                this.ttTooltip.Show("設定を適用しました。",this.btOK);
                this.tmClearApplyTooltip.Start();
            }
            else {
                this.Hide();
            }
            //---	反映
            oUfRecyBin.SetExist();
            // The title drive text is rebuilt after the new drive spec is stored.
            oUfRecyBin.sTitleDrive = oUfRecyBin.sGetTitleDrive();
            // Shell notification registration is toggled only when uRegId disagrees with the new
            // setting (zero with priority on, non-zero with it off), so repeated applies do not
            // register again.
            if (Param.bPriorityUse)
                oUfRecyBin.DisposeWatcher();
            if ((Param.bPriorityUse && (oUfRecyBin.uRegId == 0))	//	hidden呼出し中に設定OKの確認ダイアログでRのウインドウが開くので、
                || (!Param.bPriorityUse && (oUfRecyBin.uRegId != 0)))	//	ここの判定をufRecyBinの呼出し中にやるのは遠慮
                oUfRecyBin.ShNotifyRegister(Param.bPriorityUse);
            // tmExistOld is stopped when both the tray and free-icon number settings are None.
            if ((Param.eIconNum == IconNum.None) && (oFreeIcon.eIconNum == IconNum.None))
                oUfRecyBin.tmExistOld.Stop();
            if ((Param.eShowRemain != CheckState.Unchecked) || ufRecycleBinC.bNumRemain())
                oUfRecyBin.QuerySizeAndSetNotify();
            else	//	ufRecyBin.uGetSizeAndSetNotify()から実行しても、このタイミングでは中状態が未だRecyListView中扱いで止まらない
                RecycleBinSize.StopUpdateWhenChanged();	//	このタイミング→ufRecyBin.uGetSizeAndSetNotifyを再呼出し する際にw30hとw01hで止まらないようにする
            ufInfo.mTmHideUfInfo.ReleaseMutex();	//	ufInfo排他

            // These refresh calls run after the mutex is released.
            oUfRecyBin.QueryAndSetNotify();
            oUfRecyBin.UpdateUfInfoView(false);

            Form oForm = oUfInfo.oInfoForm;
            // bStartDesktop is true only on the apply that turns desktop display on while
            // bInfoKeep was false; setting bInfoKeep sends later applies down the other branches.
            bool bRecycleOpenDesktop = ( this.eInfoDesktop & EInfo.Desktop ) != 0;
            bool bStartDesktop = bRecycleOpenDesktop && !Param.bInfoKeep;	// 起動開始
            if( bRecycleOpenDesktop ){
                Param.bInfoKeep = true;
            }
            //	tbInfoForm枠とタイトル枠の設定 … ループで同じ枠に設定してきて無くなくなったので更新
            oUfInfo.SetFormAndTitleBar();
            // oForm is fetched again after SetFormAndTitleBar, so the visibility test below uses
            // the form as it stands after that call.
            oForm = oUfInfo.oInfoForm;
            oUfInfo.SetPbInfoBorder();
            oUfInfo.SetStringAlignment();
            if( bStartDesktop ){
                oUfInfo.StopHideTimer();
            }
            if( bStartDesktop ){
                oUfInfo.SetDesktopStartLocation();
            }
            else if( Param.bInfoLocSpec ){
                oUfInfo.AdjustLocation();
            }
            oUfInfo.SetFormBackAndTranspColor(false);		//	ufInfoForm
            oUfInfo.SetForeColor(true);						//	独立窓前景色;
            if( bStartDesktop ){
                oUfInfo.Show();
            }
            else if( oForm.Visible ){
                // The picture box is hidden, refreshed and shown again so it is redrawn with the
                // new settings.
                PictureBox pb = oUfInfo.pbInfo;
                pb.Visible = false;
                pb.Refresh();
                pb.Visible = true;
            }

            if( ufRecycleBinC.sWallPaper != null ){			//	壁紙なしのときufRecyBin.pbRecyBin.BackColorがBlackAlt
                oUfRecyBin.DoAutoTransp(false, true, true, true);	//	透明色キー色になってる
                if( !Param.bAutoTransp && bStartDesktop ){
                    oUfRecyBin.bReadAndSetTranspColor(false, false);//	初回実行（ufRecyBin.uTransparentKeyRead実行）
                }
            }
            //	ここまでufInfoFormとufRecyBinにかかわる機能

            // $ ufRecyBin⇔ufInfoにかかわらない単独機能
            //	フリーエリア
            oUfRecyBin.StartIcon(bIniOp, oFreeIcon.bShowHere && !bFreeIconOld, !bFreeIconOld);
            oUfRecyBin.SetCtMenuStripSize();
            //	ufRecyBin.niIconの表示設定
            oUfRecyBin.SetVisibleNiIcon();
            //	日付表記
            oUfRecyBin.StartAgoTimer(true);

            if( !Param.bAutoTransp ){
                oUfRecyBin.DoAutoTransp(false, false, true, false);	//	透明色キー色を戻す
            }
            //	ヒント
            oUfRecyBin.SetNiIconTip();

        }

        /// <summary>
        /// Cancel only hides the form; nothing is written to Param.
        /// </summary>
        internal void btCancel_Click(object sender, EventArgs e) {
            this.Hide();
        }

        private void rbDrive_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons raise this event; the one being unchecked is ignored, so the
            // update runs once for the newly checked button.
            if( !( ( RadioButton )sender ).Checked ){
                return;
            }

            bool bAll = sender.Equals( this.rbDriveAll );
            this.laDrive.Enabled = !bAll;
            this.tbDrive.Enabled = !bAll;

            return;
        }

        private void cxBinEach_CheckedChanged(object sender, EventArgs e)
        {
            // Failure reporting can be set only while per-bin handling is on.
            this.cxReportFail.Enabled = this.cxBinEach.Checked;
        }

        /// <summary>ドライブ指定文字列から正しく認識できないドライブ文字を除去する。</summary>
        /// <param name="eMode">ドライブ指定状態（無効時は例外処理）</param>
        /// <param name="sDrives">もろもろ除去される</param>
        /// <returns></returns>
        internal string sTestDriveSpecAndNormalize(DriveMode eMode, ref string sDrives) {
            // Returns null on success with sDrives rewritten, or an error message with sDrives
            // unchanged. For example, "c: d, C" becomes "C,D": upper-cased to "C: D, C",
            // separators removed to "CDC", duplicates dropped to "CD", then joined with commas.
            if (eMode == DriveMode.DriveAll)
                return null;	//	無効指定

            // Full-width text is converted to half-width and upper-cased, so full-width or
            // lower-case letters are accepted.
            string sLocal = Util.sZenToHan(sDrives, default(Library.NativeMethods.MapFlags)).ToUpper();
            // These separators are removed anywhere in the text, not only between letters.
            char[] caSeparator = { ' ', ',', '､', ':', '\\' };
            for (int i = 0; i < caSeparator.Length; i++)
                sLocal = sLocal.Replace(caSeparator[i].ToString(), "");

            //	重複を除去
            string sDriveValid = "";
            // Duplicates are removed while the first occurrence of each letter keeps its place.
            int iValid = 0;
            if (sLocal.Length > 0)
                sDriveValid = sLocal.Substring(0, 1);
            for (int i = 1; i < sLocal.Length; i++) {
                char cValid = sLocal[i];
                for (iValid = 0; iValid < sDriveValid.Length; iValid++) {
                    if (cValid == sDriveValid[iValid])
                        break;
                }
                if (iValid >= sDriveValid.Length)	//	ドライブ文字は見つからなかった
                    sDriveValid += cValid.ToString();
            }

            //	有効なドライブ文字かを検査
            sLocal = sDriveValid;
            // The first character outside A–Z is reported by itself; "C1" reports 1.
            for (int i = 0; i < sLocal.Length; i++) {
                char cValid = sLocal[i];
                if ("ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(cValid) < 0)
                    return "誤ったドライブ指定文字 \"" + cValid + "\" が入力されています。" + "\n修正してください。";
            }
            // Text made only of separators, such as ":, ", ends empty and is reported as not
            // entered.
            if (sDriveValid == "")
                return "「" + this.laDrive.Text + "」 が指定されていません。" + "\n入力してください。";
            // Duplicates are gone, so a length of 26 means every letter is listed; excluding all
            // drives is rejected.
            if ((eMode == DriveMode.DriveExcl) && (sDriveValid.Length == ("ABCDEFGHIJKLMNOPQRSTUVWXYZ").Length))
                return "全ドライブが除外されています。";

            //	間にカンマを入れて返す
            sLocal = "";
            // Builds ",C,D" and then drops the leading comma.
            for (iValid = 0; iValid < sDriveValid.Length; iValid++)
                sLocal += ("," + sDriveValid[iValid]);
            if (sLocal != "")
                sLocal = sLocal.Substring(1);	//	最初の文字(カンマ)をトリム

            sDrives = sLocal;
            return null;
        }

        internal void ufSettings_HelpButtonClicked( object sender, CancelEventArgs cea )
        {
            RecycleBinC.bShowHelpSettings();
        }

        private void Control_KeyUp( object sender, KeyEventArgs kea )
        {
            // F1 in any control wired to this handler opens the settings help.
            if( kea.KeyCode == Keys.F1 ){
                RecycleBinC.bShowHelpSettings();
            }

            return;
        }

        private void cmSizeFmt_SelectedIndexChanged( object sender, EventArgs e )
        {
            int iSel = this.cmSizeFmt.SelectedIndex;

            // SelectedIndex is -1 while the combo has no selection; nothing is changed.
            if( iSel < 0 ){
                return;
            }

            // The second half of the list maps back onto the same SizeFmt values as the first
            // half. The digit count is disabled for SizeFmt.Byte.
            int iLen = ( int )Enum.GetValues( typeof( SizeFmt ) ).Length;
            if( iSel >= iLen ){
                iSel -= iLen;
            }
            // The index is folded into the first half before the test, so index iLen counts as
            // index 0.
            bool bEnable = iSel != ( int )SizeFmt.Byte;

            this.laSizeDigit.Enabled = bEnable;
            this.cmSizeDigit.Enabled = bEnable;

            return;
        }

        private void cmDateDelete_SelectedIndexChanged( object sender, EventArgs e )
        {
            int iSel = this.cmDateFormat.SelectedIndex;

            if( iSel < 0 ){
                return;
            }
            // Only the relative ("Ago") formats use a digit count; every other DateFmt disables
            // the digit combo.
            DateFmt eSel = ( DateFmt )iSel;
            bool bEnable = false;
            switch (eSel) {
                case DateFmt.Ago:
                case DateFmt.AgoAndAgoMinute:
                case DateFmt.AgoAndAbs:
                case DateFmt.AbsAndAgo:
                    bEnable = true;
                    break;
            }

            this.laDateDigit.Enabled = bEnable;
            this.cmDateDigit.Enabled = bEnable;

            return;
        }

        /// <summary>カスタマイズ処理</summary>
        internal void Customize() {
            // The second button, Cancel, is the default. The third caution is added only when the
            // dialog is visible, because its unapplied edits are lost.
            if( MsgBoxA.MBox( "カスタマイズ（iniファイルの編集）を開始します。" + "\n" + "編集を終了すると再起動して読み取られ反映されます。" + "\n" + "\n" + "（注意1）カスタマイズには事前の調査が必要です。" + "\n" + "（注意2）編集後に上書き保存しないと編集は破棄されます。" + ( this.Visible ? "\n" + "\n" + "（注意3）未適用の設定は破棄されます。" : null ), MsgBoxA.MBBtns.OKCancel, MsgBoxA.MBDBtn.Bt2 ) != DialogResult.OK ){
                return;
            }

            // Visibility is read before hiding so Restart can reopen the dialog if it was showing.
            bool bVisible = this.Visible;

            string sMsg;
            // Current settings are written first so the editor opens the latest values; a write
            // failure shows sMsg and stops before anything is hidden.
            if( !Param.bWriteIniFile( out sMsg ) ){
                _ = MsgBoxA.MBox( sMsg );
                return;
            }
            // Every window and the tray icon stay hidden while the file is edited.
            oUfRecyBin.Hide();
            oUfInfo.Visible = false;
            this.Visible = false;
            oUfRecyBin.niIcon.Visible = false;

            ProcessStartInfo oPsInfo = new ProcessStartInfo( Param.sPathIni ) {
                FileName = Param.sPathIni,
                Verb = "edit"
            };

            string sCommand = "";
            int iExitCode = -1;
            try {
                Process oPr;
                // Uses the file type's edit verb when one is registered, otherwise Notepad from
                // the system directory; sCommand records which for the error message.
                bool bEdit = string.Join(",", oPsInfo.Verbs).ToLower().IndexOf("edit") >= 0;
                if( bEdit ){
                    sCommand = "Verb edit";
                    oPr = Process.Start( oPsInfo );
                }
                else {
                    sCommand = Path.Combine( Environment.SystemDirectory, "notepad.exe" );
                    oPr = Process.Start( sCommand, Param.sPathIni );
                }
                // Blocks the UI thread until the editor exits, then reads its exit code.
                oPr.WaitForExit();
                iExitCode = oPr.ExitCode;
                oPr.Dispose();
            }
            catch (Exception e) {
                // If the editor cannot be started or waited on, the program closes after the
                // message.
                _ = MsgBoxA.MBox( "ini ファイルを編集できません。" + " 起動情報： " + sCommand + "\r\n" + e.Message + "\r\n" + "\r\n" + "手動で編集してください。" + "\r\n" + "きれい好きのごみ箱は終了します。" );
                oUfRecyBin.Close();
                return;
            }

            //	本体を終了して再起動
            if( (iExitCode != 0) && MsgBoxA.MBox( "ini ファイル編集処理の終了コードは " + iExitCode.ToString( "#,0" ) + " でした。" + "\r\nきれい好きのごみ箱を再起動しますか。", MsgBoxA.MBBtns.YesNo ) != DialogResult.Yes ){
                // A non-zero exit code asks the user, showing e.g. 1234 as "1,234"; anything but
                // Yes closes the program. Exit code 0 or Yes restarts it.
                oUfRecyBin.Close();
                return;
            }
            // Restart reopens the settings dialog only if it was visible before editing.
            ufRecycleBinC.Restart( false, bVisible, false );
            return;
        }

        private void ufSettings_Shown( object sender, EventArgs e )
        {
            // bShown is set once the form has first been displayed.
            this.bShown = true;
        }

        private void cxExistOld_CheckedChanged( object sender, EventArgs e )
        {
            bool bChecked = this.cxExistOld.Checked;
            this.tbExistOld.Enabled = bChecked;
            this.laExistOld.Enabled = bChecked;
            this.btExistOld.Enabled = bChecked;
        }

        private void cxMenuWithSize_CheckedChanged( object sender, EventArgs e )
        {
            this.cxMenuExDigit.Enabled = this.cxMenuWithSize.Checked;
        }

        private void WriteMenu()
        {
            // saMenu holds two strings per CtMenu: the text at ct*2 and the shortcut at ct*2+1.
            // For ct = 3 the text is sa[6] and the shortcut sa[7]. With shortcuts on and a
            // non-empty shortcut the row reads text(shortcut).
            string[] sa = ufRecycleBinC.saMenu;

            for( int i = 0; i < this.lvMenu.Items.Count; i++ ){
                // Each row i is rewritten from Param.eaMenu[i], both its text and its Tag.
                CtMenu ct = Param.eaMenu[ i ];
                int i2 = ( int )ct * 2;
                int il = i2 + 1;
                string sText = this.cxShortCut.Checked && ( sa[ il ] != "" ) ? sa[ i2 ] + "(" + sa[ il ] + ")" : sa[ i2 ];
                ListViewItem lvI =  this.lvMenu.Items[ i ];
                lvI.Text = sText;
                lvI.Tag = ct;
            }
        }

        private void cxShortCut_CheckedChanged( object sender, EventArgs e)
        {
            WriteMenu();
        }

        private void btReset_Click(object sender, EventArgs e) {
            // Yes resets and reopens the dialog, No resets only, and Cancel or closing the box
            // returns.
            DialogResult oDr = MsgBoxA.MBox( this, "全ての設定値をリセットして設定画面を開き直します。" + "\r\n" + "\n" + "［はい(Y)］リセットして設定画面を開く" + "\r\n" + "［いいえ(N)］リセットする" + "\r\n" + "［キャンセル］キャンセルする", MsgBoxA.MBBtns.YesNoCancel );
            bool bVisible;
            switch( oDr ){
                case DialogResult.Yes:
                    bVisible = true;
                    break;
                case DialogResult.No:
                    bVisible = false;
                    break;
                default:
                    return;
            }
            // Both reset choices restart the program with the reset flag set; bVisible decides
            // whether the dialog reopens.
            ufRecycleBinC.Restart( false, bVisible, true );
        }

		//*****************************************************************************
		#region ドラッグ＆ドロップ
		//*****************************************************************************

		//	ドラッグイベントからlvMenu.Itemsの値を読み出す
		//	Drag*Eventで、データ=lvMenu.Items, エフェクト=ドラッグして表示するカーソル
		//	e.Effect = e.AllowedEffect → e.AllowedEffectのカーソル（この場合はMove矢印）を指定
		private bool bLvMenuItem( DragEventArgs e )
		{
		    // Callers that need only a yes/no answer discard the item.
		    return bLvMenuItem( e, out _ );
		}

		//	lvMenu.ItemsはSystem.Windows.Forms.ListViewItemのため、
		//	引数としてSystem.Windows.Forms.ListViewItem型のlviを用意する
		//	out修飾子▔このメソッド内で初期化し内の値を戻す
		private bool bLvMenuItem( DragEventArgs e, out ListViewItem oItem )
		{
            // oItem is null whenever false is returned.
            oItem = null;
			Type oTypeL = typeof( ListViewItem );
			//	dataにlvMenu.Itemsの値があるか
			if( !e.Data.GetDataPresent( oTypeL ) ){
				return false;
			}
			//	あったらlviにセットする
			ListViewItem oItemL = ( ListViewItem )e.Data.GetData( oTypeL );
			if( oItemL != null && oItemL != null ){
				oItem = oItemL;
			}
			else {
				return false;
			}

			return true;
		}

		//**************************************************
		//    lvMenuのドラッグ開始（*まずここを通過）
		//**************************************************
		private void lvMenu_ItemDrag( object sender, ItemDragEventArgs e )
		{
			//	バージョン情報項目のドラッグ禁止
			if( ( CtMenu )( ( ListViewItem )e.Item ).Tag == CtMenu.Version ){
				// The Version row cannot be dragged; no drag starts for it.
				return;
			}

			//	ドラッグ可能ならDragEnter*を発生する、項目入替はDoDragDropのパラメータで処理する
			lvMenu.DoDragDrop( e.Item, DragDropEffects.Move );
		}

		//**************************************************
		//    ドラッグ中にDrag*Eventが実行される
		//**************************************************
		private void lvMenu_DragEnter( object sender, DragEventArgs e )
		{
			// Only ListViewItem data gets a drop effect; other drags keep none, so they cannot be
			// dropped here.
			if( !bLvMenuItem( e, out _ ) ){
				return;
			}
			//	入ってきた時に、DragEventArgsがDataを持っていて（GetDataPresent）かっ（&&if）、
			//	そのデータの型がListViewItemか

			e.Effect = e.AllowedEffect;

			return;
		}

		//**************************************************
		//    lvMenuからDragが離れた
		//**************************************************
		private void lvMenu_DragLeave( object sender, EventArgs e )
		{
			// Clears the insertion mark when the drag leaves the list.
			lvMenu.InsertionMark.Index = -1;
		}

		//**************************************************
		//    lvMenu上をDragしてる、視覚効果
		//**************************************************
		//	http://www.atmarkit.co.jp/fdotnet/chushin/dnfsampleadv03_03/dnfsampleadv3_03.html
		private void lvMenu_DragOver( object sender, DragEventArgs e )
		{
			if( !bLvMenuItem( e, out ListViewItem lvI ) ){
				return;
			}

			// ドロップ位置を確認
			Point oPoint = lvMenu.PointToClient( new Point( e.X, e.Y ) );

			//	マウスのポインタ位置にInsertionMarkを置くときのindex=移動先を取得
			//	lvMenu.InsertionMark.NearestIndexは、カーソルに最も近いアイテムのindexを返す
			int index1 = lvMenu.InsertionMark.NearestIndex( oPoint );

			//	e.KeyStateが指定なし（1）ならindex2=index1（挿入線表示index）に代入
			int index2 = e.KeyState != 1 ? -1 : index1;

			// KeyState 1 is the left mouse button with no modifier keys; any other combination
			// hides the insertion mark.
			if (index2 != -1) {
				// 挿入線の引き方が下と上で変わる
				var bBelow = index2 > lvI.Index;
				// Dragging downward draws the mark after the target row and upward before it,
				// where the item would land.
				lvMenu.InsertionMark.AppearsAfterItem = bBelow;

				// iItems is the row just after the mark; a drop right above the Version row is
				// blocked. Dragging row 1 onto row 4 gives iItems 5, and if row 5 is Version the
				// mark is removed.
				var iItems = index2 + (bBelow ? 1 : 0);
				if ((iItems < Param.eaMenu.Length) && ((CtMenu)(lvMenu.Items[iItems].Tag) == CtMenu.Version))
					index2 = -1;
			}

			// 挿入線をindex2(DragDropた先)へ引く
			lvMenu.InsertionMark.Index = index2;

			//	指定がない場合は、線は消す処理
			if( index1 == -1 ){
				// With no row near the pointer there is nothing to scroll toward.
				return;
			}

			//	ここから:マウス接触時のスクロール開始処理

			//	lvMenu.TopItem.Bounds.Height　…　余白サイズ
			int iHeight = lvMenu.TopItem.Bounds.Height;

			//	マウスのポインタ位置が下端付近=下にスクロールが必要
			bool bScrollDn = oPoint.Y > ( lvMenu.Height - iHeight );
			//	マウスのポインタ位置が上端付近=上にスクロールが必要
			bool bScrollUp = ( oPoint.Y < ( lvMenu.TopItem.Bounds.Top + iHeight ) ) && !bScrollDn;

			// Auto-scroll happens only within one row height of the top or bottom edge; down takes
			// precedence over up.
			if( !bScrollUp && !bScrollDn ){
				return;
			}

			//	現在の日時
			DateTime oNow = DateTime.Now;

			// dtScroll limits scrolling to one step per 300 ms, so holding the pointer at an edge
			// scrolls steadily rather than all at once.
			if( oNow < dtScroll ){
				return;
			}

			//	差し掛かった要素が先頭か末尾の場合にスクロール(動作)をする必要はないことになる
			if ( ( bScrollDn && ( index1 != ( lvMenu.Items.Count - 1 ) ) ) || ( bScrollUp && ( index1 != 0 ) ) ) {
				//	lvMenuのスクロール先のiの値
				int index3 = index1 + (bScrollDn ? 1 : -1);

				//	スクロールをindex3場所に移動
				lvMenu.EnsureVisible(index3);

				//	現在の日時に0.3秒を足した数値=dtScroll（一瞬ではスクロールとして処理されない処理）
				dtScroll = oNow.AddMilliseconds(300);
			}
		}
		#endregion
    }
}
