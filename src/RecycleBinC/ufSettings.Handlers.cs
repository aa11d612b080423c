namespace RecycleBinC {
    public partial class ufSettings : System.Windows.Forms.Form {
        private void lvMenu_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
            // 移動／入れ替え
            System.Windows.Forms.ListViewItem oLvi;
            if (!bLvMenuItem(e, out oLvi)) return;
            // At drop time the mouse button is already released, so any non-zero KeyState means a
            // modifier is held. That is treated as a copy, and a copy is not handled here.
            if (e.KeyState != 0) return;        // Ctrl などが押されてる（コピー）

            int iNew = lvMenu.InsertionMark.Index;
            if (iNew == -1) return;

            // 入れようとしている場所は下線の上なので＋１する
            if (lvMenu.InsertionMark.AppearsAfterItem)
                iNew += 1;

            // 自分の項目を複製して入れる
            if (iNew == oLvi.Index || iNew == oLvi.Index + 1) return;
            // Dropping onto the item's own slot or the slot just below it leaves the order
            // unchanged, so that returns early. Otherwise the clone is inserted before the
            // original is removed, and oLvi.Index is read again afterwards, so the lines below see
            // the original's shifted position.
            lvMenu.Items.Insert(iNew, (System.Windows.Forms.ListViewItem)oLvi.Clone()).Selected = true;

            // 項目「ヘルプ」と、その下のバージョンの追加場所は、さらに下にも追加する
            if ((CtMenu)oLvi.Tag == CtMenu.Help) {
                // The argument is evaluated after the first insert, so oLvi.Index + 1 is still the
                // row just under the original Help. For example, with Help at 5, the row below at
                // 6 and a drop at 2: the clone goes to 2, the originals move to 6 and 7, and the
                // row-7 clone goes to 3.
                lvMenu.Items.Insert(iNew + 1,   // 新規位置の下
                    (System.Windows.Forms.ListViewItem)lvMenu.Items[oLvi.Index + 1].Clone());
                // oLvi.Index is read again after the second insert; in the example, Help is now at
                // 7, so this removes row 8. Removal is by item, not by a stored index.
                lvMenu.Items.Remove(lvMenu.Items[oLvi.Index + 1]);  // 元のバージョンは削除
            }

            lvMenu.Items.Remove(oLvi);   // 元は削除
        }

        private void btOK_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            // マウス中ボタンは適用として機能
            if (e.Button == System.Windows.Forms.MouseButtons.Middle) {
                // bSettingsApply is set before the call so btOK_Click sees it. The EventArgs
                // passed is null.
                bSettingsApply = true;
                btOK_Click(btOK, null);
            }
        }
        private void tmClearApplyTooltip_Tick(object sender, System.EventArgs e) {
            // One-shot timer: it stops itself and then restores the normal OK tooltip.
            tmClearApplyTooltip.Stop();
            ttTooltip.Hide(btOK);
            ttTooltip.SetToolTip(btOK, csOkTooltip);
        }

        private void cmIcon_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
            // アイコンを描画する
            int iIndex = e.Index;
            // oaIconBmp is indexed with the same bound, so it must be at least as long as
            // oaResIcon. The index is -1 when there is no item.
            if (iIndex < 0 || iIndex >= ufRecycleBinC.oaResIcon.Length) return;

            e.DrawBackground();
            e.Graphics.DrawImage(ufRecycleBinC.oaIconBmp[iIndex], e.Bounds.X + 8, e.Bounds.Y + 2);
            e.DrawFocusRectangle();
        }

        private void cxIcon_CheckedChanged(object sender, System.EventArgs e) {
            // 表示設定
            System.Windows.Forms.Control[] oControl = (sender == cxIcon) ? oaIcon : oaFreeIcon;
            bool bEnabled = ((System.Windows.Forms.CheckBox)sender).Checked;
            foreach (System.Windows.Forms.Control oCont in oControl)
                oCont.Enabled = bEnabled;
            
            // The tooltip appears only when both display options are off.
            ttTooltip.SetToolTip(cxIcon, !cxIcon.Checked && !cxFreeIcon.Checked ?
                "非設定でも操作に必要な表示が\r\n何もなくなる場合は表示します。" : null);
        }

        /// <summary>
        /// The target button is kept in oBtColor while the body runs. The body's early returns
        /// still come back here, so the field is always cleared afterwards.
        /// </summary>
        private void btColor_Click(object sender, System.EventArgs e) {
            oBtColor = (System.Windows.Forms.Button)sender;
            btColor_ClickBody();
            oBtColor = null;
        }
        private void btColor_ClickBody() {
            // 色設定
            System.Windows.Forms.Keys eModKeys = System.Windows.Forms.Control.ModifierKeys;

            if (oBtColor == btInfoColor && (eInfoDesktop & EInfo.Desktop) != 0) {
                // 「デスクトップ書いたような表示」
                bool bAutoColor = (eInfoDesktop & EInfo.AutoColor) != 0;
                // Only a plain Shift counts, not Shift with other modifiers. It toggles automatic
                // text colour after confirmation and skips the colour dialog entirely.
                if (eModKeys == System.Windows.Forms.Keys.Shift) {
                    if (Library.MsgBoxA.MBox(
                            bAutoColor ? "「デスクトップ書いたような表示」での文字色の自動設定を解除します。"
                                : "「デスクトップ書いたような表示」での文字色を自動設定にします。",
                            Library.MsgBoxA.MBBtns.OKCancel) != System.Windows.Forms.DialogResult.OK) return;
                    eInfoDesktop = bAutoColor ? eInfoDesktop & ~EInfo.AutoColor : eInfoDesktop | EInfo.AutoColor;
                    return;

                } else {
                    // While the colour is automatic, choosing manually first needs confirmation to
                    // clear it; Cancel leaves everything unchanged.
                    if (bAutoColor) {
                        if (Library.MsgBoxA.MBox("「デスクトップ書いたような表示」での文字色は、自動に\r\n設定されています。これを解除して手動で設定します。",
                                Library.MsgBoxA.MBBtns.OKCancel) != System.Windows.Forms.DialogResult.OK) return;
                        eInfoDesktop &= ~EInfo.AutoColor;
                    }
                }
            }

            // 色選択フォーム
            if (oColorDialog == null) {
                oColorDialog = new Library.ColorDialogWithTitle() { Icon = this.Icon };
                oColorDialog.FullOpen = true;
            }

            // 色（文字）
            string sColor = null;
            if (oBtColor == btExistOld) {
                sColor = "古い削除がある時の色";
            } else if (oBtColor == btExistSmall) {
                sColor = "ごみ箱残り容量が少ない時の色";
            } else if (oBtColor == btExistFree) {
                sColor = "ドライブ空き容量が少ない時の色";
            } else if (oBtColor == btEdgeColor) {
                sColor = "輪郭強調のための影の色";
            } else if (oBtColor == btIconColor) {
                sColor = "タスクバーのアイコン文字色";
            } else if (oBtColor == btIconManyColor) {
                sColor = "多数時のタスクバーのアイコン文字色";
            } else if (oBtColor == btFreeIconColor) {
                sColor = "自由配置アイコン文字色";
            } else if (oBtColor == btFreeIconManyColor) {
                sColor = "多数時の自由配置アイコン文字色";
            } else if (oBtColor == btInfoColor) {
                sColor = (eInfoDesktop & EInfo.Desktop) == 0 ? "ごみ箱情報表示文字色" : "ごみ箱情報表示文字色（デスクトップ）";
            }
            oColorDialog.Title = sMyName + ": " + sColor;
            oColorDialog.Color = oBtColor.ForeColor;
            if (oColorDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                oBtColor.ForeColor = oColorDialog.Color;

            // 色（背景）
            oColorDialog.bLocation = true;
            // Only these two buttons have a background colour. Every other button returns after
            // the text colour step.
            if (oBtColor == btFreeIconColor) {
                sColor = "自由配置アイコン背景色（透明にする色）";
            } else if (oBtColor == btInfoColor) {
                bool bDesktop = (eInfoDesktop & EInfo.Desktop) != 0;
                bool bImage = (eInfoDesktop & EInfo.Image) != 0;
                // Desktop display without a wallpaper image has no background colour to choose.
                if (bDesktop && !bImage) return;    // 選択不可でボタンは空欄
                bool bDesktopImage = bDesktop && bImage;
                sColor = "ごみ箱情報表示背景色";
                if (bDesktopImage) sColor += "(透明にする色)";
            } else {
                return;     // 背景色を持たないボタンは背景色を設定しない
            }
            oColorDialog.Title = sMyName + ": " + sColor;
            oColorDialog.Color = oBtColor.BackColor;
            if (oColorDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                oBtColor.BackColor = oColorDialog.Color;
                // The "many" free-icon button always shares the free-icon background, as in
                // SetFreeIconBackColor.
                if (oBtColor == btFreeIconColor) btFreeIconManyColor.BackColor = oColorDialog.Color;
            }

            oColorDialog.bLocation = true;
        }

        static private void SetFontButton(System.Windows.Forms.Button oBtn, Param.clFont oClFont, object oTag) {
            SetFontButton(oBtn, oClFont.Font, oTag);
        }
        static private void SetFontButton(System.Windows.Forms.Button oBtn, System.Drawing.Font oFont, object oTag) {
            SetFontButton(oBtn, oFont.FontFamily.Name, oFont.Size, oFont.Style, oTag);
        }
        static private void SetFontButton(System.Windows.Forms.Button oBtn,
                string sFamily, float fSize, System.Drawing.FontStyle eStyle, object oTag) {
            string sStyle = null;
            if (eStyle == System.Drawing.FontStyle.Regular) sStyle = "標準";
            else {
                System.Collections.Generic.List<string> oList = new System.Collections.Generic.List<string>();
                if ((eStyle & System.Drawing.FontStyle.Bold) != 0) oList.Add("太字");
                if ((eStyle & System.Drawing.FontStyle.Italic) != 0) oList.Add("斜体");
                if ((eStyle & System.Drawing.FontStyle.Underline) != 0) oList.Add("下線");
                if ((eStyle & System.Drawing.FontStyle.Strikeout) != 0) oList.Add("取消線");
                sStyle = string.Join("｜", oList.ToArray());
            }
            // Example: family "Arial", size 9, Bold|Italic gives "Arial、9、太字｜斜体". The size is
            // formatted with the current culture.
            oBtn.Text = string.Format("{0}、{1}、{2}", sFamily, fSize, sStyle);
            oBtn.Tag = oTag;
        }
        /// <summary>
        /// A null Tag means the font was not changed, so oClFont is kept. The Tag must be { string,
        /// float, FontStyle }, and the float is unboxed exactly. The old font is captured before it
        /// is replaced, and it is disposed only if it is not a system font.
        /// </summary>
        private void GetFontFromTag(System.Windows.Forms.Control oControl, Param.clFont oClFont,
                bool bDispose) {
            if (oControl.Tag == null) return;
            object[] oaTag = (object[])oControl.Tag;

            System.Drawing.Font oFontOld = oClFont.Font;
            oClFont.Family = (string)oaTag[0];
            oClFont.Size = (float)oaTag[1];
            oClFont.Style = (System.Drawing.FontStyle)oaTag[2];
            oClFont.Font = new System.Drawing.Font(oClFont.Family, oClFont.Size, oClFont.Style);
            if (bDispose && !oFontOld.IsSystemFont) oFontOld.Dispose();
        }

        private void cmSpaceFmt_SelectedIndexChanged(object sender, System.EventArgs e) {
            // 容量表記
            int iIndex = cmSpaceFmt.SelectedIndex;
            if (iIndex < 0) return;
            
            // Index 0 is the "none" item. The items after it list the SizeFmt values twice, so the
            // index wraps. For example, with 4 formats, item 6 becomes 5 and then 1. The digit
            // setting is disabled for Byte.
            bool bEnabled = iIndex != 0;
            if (bEnabled) {
                iIndex--;
                int iFmtCount = System.Enum.GetValues(typeof(SizeFmt)).Length;
                if (iIndex >= iFmtCount) iIndex -= iFmtCount;
                bEnabled = (iIndex != (int)SizeFmt.Byte);
            }
            laSpaceDigit.Enabled = bEnabled;
            cmSpaceDigit.Enabled = bEnabled;
        }

        private void btFont_Click(object sender, System.EventArgs e) {
            // フォント選択
            System.Windows.Forms.Button oBt = (System.Windows.Forms.Button)sender;
            if (oFontDialog == null) oFontDialog = new ufFontDialog();

            // フォント設定
            string sName = null;
            string sInfo = null;
            Param.clFont oClFont = null;        // 既定のフォント
            // The sender must be one of these five buttons, otherwise oClFont stays null.
            if (sender == btInfoFont) {
                sName = "ごみ箱情報表示フォント";
                oClFont = Param.oInfoFont;
            } else if (sender == btIconFont) {
                sName = "タスクバー・アイコンのフォント";
                oClFont = Param.oIconFont;
            } else if (sender == btIconFontMany) {
                sName = "タスクバー・アイコン多数時フォント";
                oClFont = Param.oIconFontMany;
            } else if (sender == btFreeFont) {
                sName = "自由配置アイコンのフォント";
                oClFont = oFreeIcon.clFont;
                sInfo = "サイズは、アイコンサイズが 16 の場合で指定します。";
            } else if (sender == btFreeFontMany) {
                sName = "自由配置アイコン多数時フォント";
                oClFont = oFreeIcon.clFontMany;
                sInfo = "サイズは、アイコンサイズが 16 の場合で指定します。";
            }

            // オブジェクトのタグから
            string sFamily;
            float fSize;
            System.Drawing.FontStyle oStyle;
            // A pending choice in the Tag takes priority over the saved font.
            if (oBt.Tag != null) {
                object[] oaTag = (object[])oBt.Tag;
                sFamily = (string)oaTag[0];
                fSize = (float)oaTag[1];
                oStyle = (System.Drawing.FontStyle)oaTag[2];
            } else {
                sFamily = oClFont.Family;
                fSize = oClFont.Size;
                oStyle = oClFont.Style;
            }

            // フォント変更
            oFontDialog.sInfo = sInfo;
            if (oFontDialog.ShowDialog(this, sFamily, fSize, oStyle, sMyName + ": " + sName) == System.Windows.Forms.DialogResult.OK) {
                // フォント取得
                if (oFontDialog.sFamily != sFamily || oFontDialog.fSize != fSize || oFontDialog.oStyle != oStyle) {
                    SetFontButton(oBt, oFontDialog.sFamily, oFontDialog.fSize, oFontDialog.oStyle,
                        new object[] { oFontDialog.sFamily, oFontDialog.fSize, oFontDialog.oStyle });
                }
            }
        }

        private void cmInfoPos_SelectedIndexChanged(object sender, System.EventArgs e) {
            // ごみ箱情報表示の位置設定一覧による変更
            SetInfoPosCmAndNud();
        }
        private void SetInfoPosCmAndNud() {
            // cmInfoPos と nudPos の値を設定する
            // cxInfoDesktop の初期値か cmInfoPos の一覧値を nud に入れる
            bool bDesktop = (int)cxInfoDesktop.CheckState != 0;

            // cmInfoPos の設定
            cmInfoPos.Enabled = !bDesktop;
            // A DropDownList can only show one of its items as text. The style is switched to
            // Simple so the fixed desktop label can be shown.
            cmInfoPos.DropDownStyle = bDesktop ?
                System.Windows.Forms.ComboBoxStyle.Simple : System.Windows.Forms.ComboBoxStyle.DropDownList;

            int iLeft, iTop;
            bool bIsPosition = false;       // 位置か相対位置か（個別ツールチップ用）
            if (bDesktop) {
                // デスクトップ固定
                iLeft = Param.iDesktopPosX;
                iTop = Param.iDesktopPosY;
                cmInfoPos.Text = " 固定（デスクトップ）";
                bIsPosition = true;
            } else {
                int iIndex = cmInfoPos.SelectedIndex;
                if (iIndex < 0) return;     // 不正値

                // 一覧の位置／相対位置では、値を個別に退避する
                bool bIsPos = iIndex == 0;
                bIsPosition = bIsPos;
                iLeft = bIsPos ? Param.iInfoPosX : Param.iInfoOffsetX;
                iTop = bIsPos ? Param.iInfoPosY : Param.iInfoOffsetY;
                cmInfoPos.Tag = bIsPos;
            }

            // nudPos の設定
            nudInfoPosX.Value = iLeft;
            nudInfoPosY.Value = iTop;
            ttTooltip.SetToolTip(nudInfoPosX, bIsPosition ? "負の場合は右端からの位置です。" : null);
            ttTooltip.SetToolTip(nudInfoPosY, bIsPosition ? "負の場合は下端からの位置です。" : null);
            const string csAdjusting = "開いたままの時、ここをクリックすると現在位置にします。\r\n" +
                "位置がスクリーンの 80 % 以上の場合は負の値にします。";
            string sTooltip = bIsPosition ? csAdjusting : null;
            ttTooltip.SetToolTip(laInfoPosX, sTooltip);
            ttTooltip.SetToolTip(laInfoPosY, sTooltip);
        }

        private void cmIcon_SelectedIndexChanged(object sender, System.EventArgs e) {
            // アイコン
            System.Windows.Forms.ComboBox oCombo = (System.Windows.Forms.ComboBox)sender;
            int iItem = oCombo.SelectedIndex;   // 0 ～ 23
            if (iItem < 0) return;

            ResIcon eIcon = (ResIcon)iItem;
            string sTooltip;
            // Items 0–7 are built-in icons. Items 8–23 map to external slots 0–15; for example,
            // item 10 is external slot 2.
            if (eIcon < ResIcon.ExtA) {     // 0 ～ 7
                sTooltip = ufRecycleBinC.saResIconColor[iItem];
            } else {        // 外部 8 ～ 23
                int iIndex = (int)(eIcon - (int)ResIcon.ExtA);     // 0 ～ 15
                sTooltip = string.Format("{0}\r\nアイコン番号 {1}",
                    Param.saIconExt[iIndex], Param.iaIconIdxExt[iIndex]);
            }
            ttTooltip.SetToolTip(oCombo, sTooltip);
        }

        private void cmIconNum_SelectedIndexChanged(object sender, System.EventArgs e) {
            // タスクバー
            int iIndex = cmIconNum.SelectedIndex;
            if (iIndex < 0) return;

            IconNum eNum = (IconNum)iIndex;

            // 関連コントロールの有効無効
            bool bEnabled = eNum != IconNum.None;
            foreach (System.Windows.Forms.Control oCont in oaIconNum)
                oCont.Enabled = bEnabled;

            // 細分化
            SetDivTenStyleEnabled();

            // 対象の最初のごみ箱の値を表示する場合には注意
            ShowIconNumRemainMessage(eNum, Param.eIconNum);
        }

        private void cmFreeIconNum_SelectedIndexChanged(object sender, System.EventArgs e) {
            // 自由配置
            int iIndex = cmFreeIconNum.SelectedIndex;
            if (iIndex < 0) return;

            IconNum eNum = (IconNum)iIndex;

            // 関連コントロールの有効無効
            SetFreeIconNumEnabled();

            // 細分化
            SetDivTenStyleEnabled();

            // 対象の最初のごみ箱の値を表示する場合には注意
            ShowIconNumRemainMessage(eNum, oFreeIcon.eIconNum);
        }

        private void ShowIconNumRemainMessage(IconNum eNum, IconNum eCur) {
            // 対象の最初のごみ箱の値を表示する場合には注意
            if (eNum == eCur || eNum < IconNum.SizePer) return;
            if ((int)eNum > 15 && (int)eNum < 22) return;

            // 表示しない期間
            if (System.DateTime.Now < dtIconNum) return;

            const string csMsg = "ごみ箱のサイズ%、残容量、残容量%、ドライブの空き、空き%、使用率% は、" +
                "対象リストの最初のごみ箱の値を表示します。（他は、対象全体の値を表示）" +
                "「ごみ箱を個別に扱う」設定時に、ごみ箱情報の最初に表示されるものです。" +
                "\r\n対象を確実に設定するには「指定ドライブ」でドライブの最初に指定します。" +
                "\r\n\r\nこのメッセージを ";
            // Yes suppresses the notice for five days from now.
            if (Library.MsgBoxA.MBox(this, csMsg + 5d.ToString() + " 日間は表示しないようにしますか？",
                    sMyName + "： 注意", Library.MsgBoxA.MBBtns.YesNo) == System.Windows.Forms.DialogResult.Yes)
                dtIconNum = System.DateTime.Now.AddDays(5d);
        }

        private void SetDivTenStyleEnabled() {
            // 細分化の設定。
            // タスクバーの数か自由配置の数がなし（基本的に）ではない

            bool bEnabled =
                (cmIconNum.SelectedIndex != 0 && cxDivTen.Checked) ||       // タスクバーの数がありで細分化がチェック
                (cmFreeIconNum.SelectedIndex != 0 && cxFreeIconDivTen.Checked);      // 自由配置の数がありで細分化がチェック

            foreach (System.Windows.Forms.Control oControl in oaDivTenStyle) oControl.Enabled = bEnabled;
        }

        private void cxDivTen_CheckedChanged(object sender, System.EventArgs e) {
            // 細分化の有効無効
            SetDivTenStyleEnabled();
        }

        private void cmClickButton_SelectedIndexChanged(object sender, System.EventArgs e) {
            // 「操作」種類
            int iIndex = cmClickButton.SelectedIndex;
            if (iIndex < 0) return;
            
            // 「操作」動作
            object[] oaClick = (object[])cmClickButton.Tag;
            // A null entry in the Tag array means this button is not yet edited, so the current
            // setting is shown. Setting SelectedIndex raises cmClick_SelectedIndexChanged, which
            // writes that value back into the Tag. That counts as no change, because
            // SetTooltipClick compares the Tag against eaClick.
            cmClick.SelectedIndex = (int) (oaClick[iIndex] != null ? (EClick)oaClick[iIndex] : ufRecycleBinC.eaClick[iIndex]);
        }
        private void cmClick_SelectedIndexChanged(object sender, System.EventArgs e) {
            // 「操作」動作変更
            int iIndex = cmClickButton.SelectedIndex;
            if (iIndex < 0) return;
            int iIndexClick = cmClick.SelectedIndex;
            if (iIndexClick < 0) return;
            ((object[])cmClickButton.Tag)[iIndex] = (EClick)iIndexClick;    // 退避
            SetTooltipClick(cmClickButton, cmClick, ufRecycleBinC.eaClick);
        }
        /// <summary>
        /// Both combo boxes and their Tag arrays must hold at least iMouseButtons entries, one per
        /// mouse button.
        /// </summary>
        private void SetTooltipClick(System.Windows.Forms.ComboBox cmBtn, System.Windows.Forms.ComboBox cmClck,
                EClick[] eaClick) {
            // 「操作」に個別のツールチップを設定する
            System.Collections.Generic.List<string> oList = new System.Collections.Generic.List<string>();
            bool bSetg = false;
            int iSetg;
            object oTag;
            EClick eClick;

            // Passing false only queries whether the Inform item currently shows the switch label.
            // It differs from the saved Param.bInfoSwitch only when the label was toggled by a
            // double-click and not yet applied.
            bool bIsCmInfo = cmClck == cmInfoClick && (Param.bInfoSwitch != bSetCmInfoClickKeepOpen(false));   // 動的な表示を更新する場合（判定時には問い合わせと反転させて）
            for (int i = 0; i < iMouseButtons; i++) {
                eClick = eaClick[i];
                bool bInform = bIsCmInfo && eClick == EClick.Inform;
                oList.Add(string.Format("{0}: {1}",
                    ((string)cmBtn.Items[i]).TrimStart(), bInform ? sCmInfoClick(Param.bInfoSwitch) : cmClck.Items[(int)eClick]));
                // A pending entry counts as a change only when it differs from the live setting. A
                // toggled Inform label also counts.
                if ((oTag = ((object[])cmBtn.Tag)[i]) != null) bSetg |= (EClick)oTag != eClick;
                bSetg |= bInform;
            }
            // When something is pending, the tooltip shows the live settings under a header and
            // then lists only the changed buttons.
            if (bSetg) {    // 変更あり
                oList.Insert(0, "--- 設定");
                oList.Add("--- 変更保留");
                for (int i = 0; i < iMouseButtons; i++) {
                    eClick = eaClick[i];
                    if ((oTag = ((object[])cmBtn.Tag)[i]) != null && (EClick)oTag != eClick) iSetg = (int)(EClick)oTag;
                    else if (bIsCmInfo && eClick == EClick.Inform) iSetg = 1;
                    else continue;
                    oList.Add(string.Format("{0}: {1}",
                        ((string)cmBtn.Items[i]).TrimStart(), cmClck.Items[iSetg]));
                }
            }

            ttTooltip.SetToolTip(cmBtn, string.Join("\r\n", oList.ToArray()));
        }

        private void cmInfoClickBt_SelectedIndexChanged(object sender, System.EventArgs e) {
            // ごみ箱情報表示の「操作」ボタン
            int iIndex = cmInfoClickBt.SelectedIndex;
            if (iIndex < 0) return;

            object[] oaClick = (object[])cmInfoClickBt.Tag;
            cmInfoClick.SelectedIndex = (int)(oaClick[iIndex] != null ? (EClick)oaClick[iIndex] : ufRecycleBinC.eaInfoClick[iIndex]);
        }
        private void cmInfoClick_SelectedIndexChanged(object sender, System.EventArgs e) {
            // ごみ箱情報表示の「操作」動作
            int iIndex = cmInfoClickBt.SelectedIndex;
            if (iIndex < 0) return;

            ((object[])cmInfoClickBt.Tag)[iIndex] = (EClick)cmInfoClick.SelectedIndex;
            SetTooltipClick(cmInfoClickBt, cmInfoClick, ufRecycleBinC.eaInfoClick);
        }

        internal void SetFreeIconNumEnabled() {
            // 自由配置アイコンの数なしの場合に関連コントロールを無効化する＋輪郭強調の個別設定
            bool bEnabled = cmFreeIconNum.SelectedIndex != 0;
            foreach (System.Windows.Forms.Control oControl in oaFreeIconNum) oControl.Enabled = bEnabled;

            // 輪郭強調関連
            cxEdge.Enabled = bEnabled;
            // The edge controls are enabled only when a count is shown and edging is on; the
            // colour button additionally needs its check box.
            bool bEdge = bEnabled && cxEdge.Checked;
            foreach (System.Windows.Forms.Control oControl in new System.Windows.Forms.Control[] {
                    laEdgeDistance, nudEdgeDistance, laEdgeSoftness, nudEdgeSoftness, cxEdgeColor }) {
                oControl.Enabled = bEdge;
            }
            btEdgeColor.Enabled = bEdge && cxEdgeColor.Checked;
        }

        private void cxEdge_CheckedChanged(object sender, System.EventArgs e) {
            // 輪郭強調
            SetFreeIconNumEnabled();
        }
        private void cxEdgeColor_CheckedChanged(object sender, System.EventArgs e) {
            // 輪郭強調の色
            SetFreeIconNumEnabled();
        }

        private void GetClickSetg(object[] oaTag, int iIndex, ref EClick eClick, EClick[] eaClick) {
            // 「操作」動作
            if (oaTag[iIndex] == null) return;
            eClick = (EClick)oaTag[iIndex];
            eaClick[iIndex] = eClick;
        }

        private void cmText_SelectedIndexChanged(object sender, System.EventArgs e) {
            // 単語置換一覧の項目変更
            int iIndex = cmText.SelectedIndex;
            if (iIndex < 0) return;

            // The Tag holds the previously shown index. Any edit in tbText is saved to that slot
            // before tbText is overwritten; the order matters. The Tag is null before the first
            // selection.
            if (cmText.Tag != null) {
                int iTag = (int)cmText.Tag;
                if (iTag >= 0) saText[iTag] = tbText.Text;
            }
            if (iIndex >= 0) tbText.Text = saText[iIndex];
            cmText.Tag = iIndex;

            // ボタンの有効無効
            bool bEnabled = cmText.SelectedIndex >= 0;
            tbText.Enabled = bEnabled;
            btTextDefault.Enabled = bEnabled && tbText.Text != saTextDefault[iIndex];
        }
        private void btTextDefault_Click(object sender, System.EventArgs e) {
            // 単語置換の既定に戻す
            int iIndex = cmText.SelectedIndex;
            if (iIndex < 0) return;

            tbText.Text = saTextDefault[iIndex];
        }

        private void laInfoPos_Click(object sender, System.EventArgs e) {
            // 表示現在の左上の座標を設定
            //【判定】ごみ箱情報表示を開いたままであり、
            //  デスクトップ書いたような表示か、位置設定が「固定」である場合
            if (!oUfInfo.Visible || !Param.bInfoKeep)
                return;
            if ((eInfoDesktop & EInfo.Desktop) == 0 && cmInfoPos.SelectedIndex != (int)InfoPos.Fixed)
                return;

            System.Windows.Forms.Screen oScreen = System.Windows.Forms.Screen.FromControl(oUfInfo.oInfoForm);
            //【設定】
            //  デスクトップ書いたような表示でなく、
            //  かつ TopMost が設定されている場合はスクリーン全体の座標
            System.Drawing.Rectangle rcScreen = (eInfoDesktop & EInfo.Desktop) == 0 && (eInfoDesktop & EInfo.TopMost) != 0 ? 
                oScreen.Bounds : oScreen.WorkingArea;
            // A right edge past 80 % of the screen width, but still inside it, is stored as a
            // negative offset from the right. For example, width 1920 and right edge 1800 gives
            // 1800 > 1536, so X = -120. The same rule applies to Y.
            bool bP = oUfInfo.oInfoForm.Right > rcScreen.Width * 0.8 && oUfInfo.oInfoForm.Right < rcScreen.Width;
            nudInfoPosX.Value = bP ? oUfInfo.oInfoForm.Right - rcScreen.Width : oUfInfo.oInfoForm.Left;

            bP = oUfInfo.oInfoForm.Bottom > rcScreen.Height * 0.8 && oUfInfo.oInfoForm.Bottom < rcScreen.Height;
            nudInfoPosY.Value = bP ? oUfInfo.oInfoForm.Bottom - rcScreen.Height : oUfInfo.oInfoForm.Top;
        }

        private void cxFreeSpace_CheckedChanged(object sender, System.EventArgs e) {
            // 自由配置アイコンの空き文字を残す
            cxLineEnd.Enabled = cxFreeSpace.Checked;
        }

        private void tbText_TextChanged(object sender, System.EventArgs e) {
            // ボタンの有効無効
            int iIndex = cmText.SelectedIndex;
            if (iIndex >= 0) btTextDefault.Enabled = tbText.Text != saTextDefault[iIndex];
        }

        internal static void SaveTextDefault() {
            // 単語置換一覧の表示用初期値
            saTextDefault = new string[] {
                Param.clText.BinName,
                Param.clText.BraketL,
                Param.clText.Drive,
                Param.clText.ExDrive,
                Param.clText.BraketR,
                Param.clText.DriveSpec,
                Param.clText.BinItems,
                Param.clText.Delimiter,
                Param.clText.Month,
                Param.clText.Day,
                Param.clText.Hour,
                Param.clText.Minute,
                Param.clText.Before,
                Param.clText.WeekBefore,
                Param.clText.DayBefore,
                Param.clText.HourBefore,
                Param.clText.MinuteBefore,
                Param.clText.BinDateTo,
                Param.clText.DriveSpace,
                Param.clText.DriveSpaceMax,
                Param.clText.DriveSpaceTotal,
                Param.clText.Remain,
                Param.clText.NukeOnDelete,
                Param.clText.PerBraketL,
                Param.clText.Percent,
                Param.clText.PerBraketR,
            };
        }

        /// <summary>
        /// Null resets the Inform label to the saved Param.bInfoSwitch and returns that value. True
        /// toggles the label. False changes nothing and reports whether the label is currently the
        /// switch label.
        /// </summary>
        private bool bSetCmInfoClickKeepOpen(bool? bChange) {
            // ごみ箱情報表示の「操作」に「開いたままを切り替える」設定か
            bool? bSwitch = null;
            string csSwitch = sCmInfoClick(true);
            if (bChange == null)
                bSwitch = Param.bInfoSwitch;
            else if ((bool)bChange)
                bSwitch = (string)cmInfoClick.Items[(int)EClick.Inform] != csSwitch;
            if (bSwitch != null)
                cmInfoClick.Items[(int)EClick.Inform] = sCmInfoClick((bool)bSwitch);
            return (bSwitch == null) ? (string)cmInfoClick.Items[(int)EClick.Inform] == csSwitch : (bool)bSwitch;
        }
        private string sCmInfoClick(bool bSwitch) {
            return (!bSwitch) ? " 表示を開いたままにする" : " 開いたままを切り替える";
        }

        private void laInfoClick_DoubleClick(object sender, System.EventArgs e) {
            // 「操作」の「開く」動作
            if (cmInfoClick.SelectedIndex != (int)EClick.Inform) return;

            // 開いたままを切り替える、を自動で有効、無効する
            bSetCmInfoClickKeepOpen(true);
        }

        private void lvMenu_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Version の項目は選択を解除する
            if (lvMenu.SelectedItems.Count <= 0) return;
            // The Version row cannot stay selected; it only moves along with Help.
            if ((CtMenu)lvMenu.SelectedItems[0].Tag == CtMenu.Version) lvMenu.SelectedItems.Clear();     // クリア
        }

        private void cxFreeIconZOrder_CheckedChanged(object sender, System.EventArgs e) {
            System.Windows.Forms.CheckBox oCxSelf = (System.Windows.Forms.CheckBox)sender;
            if (!oCxSelf.Checked) return;
            System.Windows.Forms.CheckBox oCxOther = (oCxSelf == cxFreeIconTopMost) ? cxFreeIconBottomMost : cxFreeIconTopMost;
            // Only one of TopMost and BottomMost may be on. Unchecking the other one re-enters
            // this handler, which then returns at once.
            if (oCxOther.Checked) oCxOther.Checked = false;     // 自分ではないほうを OFF
        }

        private void cxInfoDesktop_CheckStateChanged(object sender, System.EventArgs e) {
            // デスクトップ書いたような表示
            // 壁紙があることが判っている状態の時だけ設定
            if (eInfoDesktop_ == EInfo.Undefined) return;

            // 背景画像の有無は維持
            EInfo eInfoWall = eInfoDesktopImage(eInfoDesktop);
            // Unchecked means no desktop display. Indeterminate means desktop without
            // transparency. Checked means desktop with transparency. In all three cases the Image
            // bit follows the wallpaper.
            if (cxInfoDesktop.CheckState == System.Windows.Forms.CheckState.Unchecked)
                eInfoDesktop = eInfoWall & ~EInfo.Desktop & ~EInfo.Transparent;
            else if (cxInfoDesktop.CheckState == System.Windows.Forms.CheckState.Indeterminate)
                eInfoDesktop = (eInfoWall | EInfo.Desktop) & ~EInfo.Transparent;
            else if (cxInfoDesktop.CheckState == System.Windows.Forms.CheckState.Checked)
                eInfoDesktop = eInfoWall | EInfo.Desktop | EInfo.Transparent;

            // nudPos と cmInfoPos の切り替え
            SetInfoPosCmAndNud();
        }
        private void cxInfoBottomMost_CheckedChanged(object sender, System.EventArgs e) {
            // 常に最背面
            // 壁紙があることが判っている状態の時だけ設定
            if (eInfoDesktop_ == EInfo.Undefined) return;

            eInfoDesktop = !cxInfoBottomMost.Checked ? eInfoDesktop & ~EInfo.BottomMost :
                eInfoDesktop | EInfo.BottomMost;
        }
        private void cxInfoTopMost_CheckedChanged(object sender, System.EventArgs e) {
            // 常に最前面
            // 壁紙があることが判っている状態の時だけ設定
            if (eInfoDesktop_ == EInfo.Undefined) return;

            eInfoDesktop = !cxInfoTopMost.Checked ? eInfoDesktop & ~EInfo.TopMost :
                eInfoDesktop | EInfo.TopMost;
        }

        private void ufSettings_VisibleChanged(object sender, System.EventArgs e) {
            // タスクトレイのアイコンを出入りさせる
            oUfRecyBin.SetVisibleNiIcon();
        }

        internal void SetFreeIconBackColor(System.Drawing.Color oBack) {
            // 背景色を指定
            // 多数時の色も同じにする
            btFreeIconColor.BackColor = oBack;
            btFreeIconManyColor.BackColor = oBack;
        }

        private void cmInfoPos_VisibleChanged(object sender, System.EventArgs e) {
            // 最初に表示された時に一度だけ設定する
            if (bCmInfoPosVisibled || !cmInfoPos.Visible) return;
            SetInfoPosCmAndNud();
            bCmInfoPosVisibled = true;
        }

        internal static EInfo eInfoDesktopImage(EInfo eInfo) {
            return eInfoDesktopImage(eInfo, ufRecycleBinC.sWallPaper);
        }
        internal static EInfo eInfoDesktopImage(EInfo eInfo, string sWall) {
            // The Image bit is set exactly when a wallpaper path is present.
            return sWall != null ? eInfo | EInfo.Image : eInfo & ~EInfo.Image;
        }

        internal void IndicateInfoPosSpec() {
            // 座標指定の可能性
            bool bIndicate = Param.bInfoLocSpec &&
                ((Param.eInfoDesktop & EInfo.Desktop) != 0 || Param.eInfoPos == InfoPos.Fixed);
            laInfoPos.BorderStyle = bIndicate ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.None;
        }

        private void cxExistSmall_CheckedChanged(object sender, System.EventArgs e) {
            bool bEnabled = cxExistSmall.Checked;
            tbExistSmall.Enabled = bEnabled;
            laExistSmall.Enabled = bEnabled;
            btExistSmall.Enabled = bEnabled;
        }

        private void ufSettings_Load(object sender, System.EventArgs e) {
            SetForDpiScalingIf();
        }
        private void SetForDpiScalingIf() {
            if (!RecycleBinC.DpiScaling) return;

            // タブ
            tcSettings.ItemSize = new System.Drawing.Size(DpiScl.Invoke(96), DpiScl.Invoke(23));

            RecycleBinC.SetForDpiScalingIf(this, false);
        }

        #region IDisposable

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
