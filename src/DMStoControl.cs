/*
 * Moves data between a clsDMS device object and WinForms controls that are looked up by name
 * inside a container. clsTtolabel binds one set of display controls and copies the latest reading,
 * Tlast, into them as text. clsConfigControl binds combo boxes and text boxes for configuration:
 * init fills them from the device settings in dms.C, and cntrToC writes the user's choices back
 * into those settings. The set... binding methods must run before the transfer methods, because
 * every transfer step skips a control field that is still null.
 */
using FTD2XX_NET;
using System.Diagnostics.Eventing.Reader;
using System.Net.NetworkInformation;
using System.Security;
using System.Windows.Forms;

using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using System.Text.Encodings.Web;
using System.IO.Ports;
using ManagedNativeWifi;
using static TagState_v1.ComUtil;
using static TagState_v1.clsDMS;

namespace TagState_v1
{
    /// <summary>
    /// Holds no state of its own and serves only as the outer type for the two binder classes, so
    /// each form can create as many binders as it has control groups.
    /// </summary>
    public class clsDMStoControl
    {
        #region Constructors
        public clsDMStoControl() { }
        #endregion
        #region classes
        /// <summary>
        /// Each field holds the control that displays one member of clsT, and stays null when the
        /// form has no matching control.
        /// </summary>
        public class clsTtolabel
        {
            #region variables controls
            public Control temp = null;
            public Control signal = null;
            public Control snr = null;
            public Control snr100 = null;
            public Control distn = null;
            public Control distnC = null;
            public Control distf = null;
            public Control distfC = null;
            public Control tareN = null;
            public Control tareF = null;
            public Control snrp = null;
            public Control num = null;
            public Control den = null;
            public Control batChg = null;
            public Control rssi = null;
            public Control angleX = null;
            public Control angleY = null;
            public Control gX = null;
            public Control gY = null;
            public Control gZ = null;

            #endregion variables controls
            /// <summary>
            /// The Xsuffix value is added to the end of every name suffix, so one container can
            /// hold several groups, such as "_temp" and "_temp2", bound by separate instances. Each
            /// lookup goes through util.FindCntr with the "lbl" prefix and passes the field's
            /// current value as its last argument.
            /// </summary>
            public void setDisplayControls(Control container, string Xsuffix = "")
            {
                #region args
                //by row in form
                temp = util.FindCntr(container, "lbl", "_temp" + Xsuffix, temp);
                signal = util.FindCntr(container, "lbl", "_signal" + Xsuffix, signal);
                snr = util.FindCntr(container, "lbl", "_snr" + Xsuffix, snr);
                snr100 = util.FindCntr(container, "lbl", "_snr100" + Xsuffix, snr100);

                distn = util.FindCntr(container, "lbl", "_distn" + Xsuffix, distn);
                distnC = util.FindCntr(container, "lbl", "_distnC" + Xsuffix, distnC);
                distf = util.FindCntr(container, "lbl", "_distf" + Xsuffix, distf);
                distfC = util.FindCntr(container, "lbl", "_distfC" + Xsuffix, distfC);

                tareN = util.FindCntr(container, "lbl", "_tareN" + Xsuffix, tareN);
                tareF = util.FindCntr(container, "lbl", "_tareF" + Xsuffix, tareF);
                snrp = util.FindCntr(container, "lbl", "_snrp" + Xsuffix, snrp);
                num = util.FindCntr(container, "lbl", "_num" + Xsuffix, num);
                den = util.FindCntr(container, "lbl", "_den" + Xsuffix, den);
                batChg = util.FindCntr(container, "lbl", "_batChg" + Xsuffix, batChg);
                rssi = util.FindCntr(container, "lbl", "_rssi" + Xsuffix, rssi);

                angleX = util.FindCntr(container, "lbl", "_angleX" + Xsuffix, angleX);
                angleY = util.FindCntr(container, "lbl", "_angleY" + Xsuffix, angleY);
                gX = util.FindCntr(container, "lbl", "_gX" + Xsuffix, gX);
                gY = util.FindCntr(container, "lbl", "_gY" + Xsuffix, gY);
                gZ = util.FindCntr(container, "lbl", "_gZ" + Xsuffix, gZ);
                #endregion args
            }
            public void Ttocntr(clsDMS dms)
            {
                // When dms is null, a fresh clsDMS with Tlast set to default(clsT) is used
                // instead, so the blank case runs through the same formatting lines below.
                if (dms == null)
                {
                    dms = new clsDMS();
                    dms.Tlast = default(clsT);
                }

                // Each line updates a control only if it was bound, so a form may bind any subset
                // of the fields.
                if (temp != null) temp.X_TextFast(dms.Tlast.temp.X_toStr(5));
                if (signal != null) signal.X_TextFast(dms.Tlast.signal.X_toStr(8));
                if (snr != null) snr.X_TextFast(dms.Tlast.snr.ToString());
                if (snr100 != null) snr100.X_TextFast(dms.Tlast.snr100.X_toStr(8));
                // Distances and tare values are formatted through the device's configured unit,
                // dms.C.uom.ValW, so the labels change when the unit changes in configuration.
                if (distn != null) distn.X_TextFast(dms.Tlast.distn.ToStr(dms.C.uom.ValW, 8));
                if (distnC != null) distnC.X_TextFast(dms.Tlast.distnC.ToStr(dms.C.uom.ValW, 8));
                if (distf != null) distf.X_TextFast(dms.Tlast.distf.ToStr(dms.C.uom.ValW, 8));
                if (distfC != null) distfC.X_TextFast(dms.Tlast.distfC.ToStr(dms.C.uom.ValW, 8));

                if (tareN != null) tareN.X_TextFast(dms.Tlast.tareN.ToStr(dms.C.uom.ValW, 8));
                if (tareF != null) tareF.X_TextFast(dms.Tlast.tareF.ToStr(dms.C.uom.ValW, 8));
                if (snrp != null) snrp.X_TextFast(dms.Tlast.snrp.X_toStr(6));
                if (num != null) num.X_TextFast(dms.Tlast.num.ToString());
                if (den != null) den.X_TextFast(dms.Tlast.den.ToString());

                if (batChg != null) batChg.X_TextFast(dms.Tlast.batChg.ToString());
                if (rssi != null) rssi.X_TextFast(dms.Tlast.rssi.ToString());

                if (angleX != null) angleX.X_TextFast(dms.Tlast.angleX.X_toStr(4));
                if (angleY != null) angleY.X_TextFast(dms.Tlast.angleY.X_toStr(4));
                if (gX != null) gX.X_TextFast(dms.Tlast.gX.X_toStr(8));
                if (gY != null) gY.X_TextFast(dms.Tlast.gY.X_toStr(8));
                if (gZ != null) gZ.X_TextFast(dms.Tlast.gZ.X_toStr(8));
            }
        }//class

        /// <summary>
        /// Binds configuration inputs. The combo boxes and text boxes are located by the "cmb" and
        /// "txt" prefixes instead of "lbl".
        /// </summary>
        public class clsConfigControl
        {
            #region variables controls
            public ComboBox cmbAvg = null;
            public ComboBox cmbCals = null;
            public ComboBox cmbCalsNewSlot = null;
            public TextBox txtGain = null;
            public ComboBox cmbUOM = null;
            public TextBox txtSetTemp = null;
            #endregion variables controls

            public void setConfigControls(Control container, string Xsuffix = "")
            {
                #region args
                // The cast has no type check, so a control found under one of these names must be
                // of the cast type; a null lookup result passes through as null.
                cmbAvg = (ComboBox)util.FindCntr(container, "cmb", "_avg" + Xsuffix, null);
                cmbCals = (ComboBox)util.FindCntr(container, "cmb", "_cals" + Xsuffix, null);
                cmbCalsNewSlot = (ComboBox)util.FindCntr(container, "cmb", "_calsNewSlot" + Xsuffix, null);
                txtGain = (TextBox)util.FindCntr(container, "txt", "_gain" + Xsuffix, null);
                cmbUOM = (ComboBox)util.FindCntr(container, "cmb", "_uom" + Xsuffix, null);
                txtSetTemp = (TextBox)util.FindCntr(container, "txt", "_setTemp" + Xsuffix, null);
                #endregion args
            }
            public void init(clsDMS dms)
            {
                #region controls

                // Null dms puts the controls into a blank state: it detaches the key handlers,
                // clears the lists and empties the text.
                if (dms == null)
                {
                    // The exact type test excludes classes derived from TextBox, so only plain
                    // text boxes get the key handler and text updates.
                    if (txtGain != null && txtGain.GetType() == typeof(TextBox))
                    {
                        txtGain.KeyDown -= util.TextBox_KeyDown;
                    }
                    if (txtSetTemp != null && txtSetTemp.GetType() == typeof(TextBox))
                    {
                        txtSetTemp.KeyDown -= util.TextBox_KeyDown;
                    }

                    cmbCals?.Items.Clear();
                    cmbCalsNewSlot?.Items.Clear();
                    cmbAvg?.Items.Clear();
                    if (txtGain != null)
                    {
                        if (txtGain.GetType() == typeof(TextBox)) txtGain.Text = "";
                    }
                    if (cmbUOM != null)
                    {
                        // The unit combo is still reloaded in the blank state rather than cleared,
                        // so it always offers the unit list.
                        clsUOM.UOMenumLoadCombo(cmbUOM, clsUOM.E_UOM.mm);
                    }
                    if (txtSetTemp != null)
                    {
                        if (txtSetTemp.GetType() == typeof(TextBox)) txtSetTemp.Text = "";
                    }
                }
                else
                {
                    if (txtGain != null && txtGain.GetType() == typeof(TextBox))
                    {
                        // Removing the handler before adding it keeps exactly one subscription
                        // when init runs more than once. Removing a handler that is not attached
                        // does nothing.
                        txtGain.KeyDown -= util.TextBox_KeyDown;
                        txtGain.KeyDown += util.TextBox_KeyDown;
                    }
                    if (txtSetTemp != null && txtSetTemp.GetType() == typeof(TextBox))
                    {
                        txtSetTemp.KeyDown -= util.TextBox_KeyDown;
                        txtSetTemp.KeyDown += util.TextBox_KeyDown;
                    }

                    cmbCals?.X_getTagCmb();
                    cmbCalsNewSlot?.X_getTagCmb();
                    cmbAvg?.X_getTagCmb();

                    // The cals list and the new-slot list are filled from the same cal tables.
                    dms.CalTablesToComboBox(cmbCals);
                    dms.CalTablesToComboBox(cmbCalsNewSlot);
                    dms.C.cmbAvgLoad(cmbAvg);
                    if (txtGain != null)
                    {
                        if (txtGain.GetType() == typeof(TextBox)) txtGain.Text = dms.C.gain.Val.ToString();
                    }
                    if (cmbUOM != null)
                    {
                        clsUOM.UOMenumLoadCombo(cmbUOM, clsUOM.E_UOM.mm);
                        // The combo items are the unit enum values loaded on the line above, which
                        // is why cntrToC can cast SelectedItem back to clsUOM.E_UOM.
                        cmbUOM.SelectedItem = dms.C.uom.Val;
                    }
                    if (txtSetTemp != null)
                    {
                        if (txtSetTemp.GetType() == typeof(TextBox)) txtSetTemp.Text = dms.C.setTemp.Val.ToString();
                    }
                }

                #endregion controls
            }
            /// <summary>
            /// Reverse of init: it reads the controls into dms.C through ValW. A null dms instead
            /// clears the controls. cmbCalsNewSlot is not read here.
            /// </summary>
            public void cntrToC(clsDMS dms)
            {
                if (dms == null)
                {
                    cmbAvg?.Items.Clear();
                    cmbCals?.Items.Clear();
                    txtGain?.Clear();
                    txtSetTemp?.Clear();
                }
                else
                {

                    // Nothing is written while the drop-down is open or when no item is selected.
                    // For example, with SelectedIndex -1 the avg setting keeps its previous value.
                    if (cmbAvg != null && !cmbAvg.DroppedDown && !(cmbAvg.SelectedIndex < 0)) dms.C.avg.ValW = ((clsConfig.clsCmbAvg)cmbAvg.SelectedItem).avg;
                    if (cmbCals != null && !cmbCals.DroppedDown)
                    {
                        // SelectedItem is null when nothing is chosen, and in that case the
                        // calTable slot is left unchanged.
                        clsCalTable calItem = (clsCalTable)cmbCals.SelectedItem;
                        if (calItem != null) dms.C.calTable.ValW = calItem.Slot;
                    }
                    if (txtGain != null)
                    {
                        // The gain text box is handed to X_DisplayLoop_toInt together with the
                        // dms.C.gain setting. The setTemp text box below follows the same pattern.
                        if (txtGain.GetType() == typeof(TextBox)) txtGain.X_DisplayLoop_toInt(dms.C.gain);
                    }

                    // Unlike the avg combo above, this line checks only the drop-down state and
                    // not the selection.
                    if (cmbUOM != null && !cmbUOM.DroppedDown) dms.C.uom.ValW = (clsUOM.E_UOM)cmbUOM.SelectedItem;
                    if (txtSetTemp != null)
                    {
                        if (txtSetTemp.GetType() == typeof(TextBox)) txtSetTemp.X_DisplayLoop_toInt(dms.C.setTemp);
                    }
                }
            }
        }//class
        #endregion classes
    }//clsDMStoControl
}//namespace
