/*
 * Extension methods that keep per-control state objects in each WinForms control's Tag property.
 * Each state object is created on first access, and its event handlers are hooked at the same time
 * to latch clicks, check changes or selection changes. The display or state loop later polls these
 * latches through X_Clicked, X_getValChanged, X_Changed and X_getLblBtnClicked, which by default
 * clear them on read. Tab pages can be hidden and restored because the first access records the
 * full page list. Other helpers convert combo box items and text boxes to numbers, trim or poll
 * concurrent queues with a timeout, and convert hex digits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Linq;

namespace TagState_v1
{
   /// <summary>
   /// Lets a TabControl hide and reshow pages by name while keeping their order, using a page list
   /// stored once in Tag.
   /// </summary>
   public static class X_tagTab
   {
      /// <summary>
      /// The page list is taken on the first call only, and every page starts enabled; later calls
      /// return the same object even if TabPages has changed since.
      /// </summary>
      private static TagTab X_getTagTab(this TabControl tc)
      {
         // Tag must be empty or already hold a TagTab, otherwise this cast throws.
         if(tc.Tag != null) return (TagTab)tc.Tag;

         tc.Tag = new TagTab();
         TagTab tt = (TagTab)tc.Tag;
         tt.TabA = new TabPage[tc.TabCount];
         tt.TabEnableA = new bool[tc.TabCount];

         for(var i=0; i<tc.TabCount; i++)
         {
            tt.TabA[i] = tc.TabPages[i];
            tt.TabEnableA[i] = true;
         }

         return tt;
      }

      #region Indexing

       /// <summary>
       /// Searches the stored list rather than the visible pages, matching either Name or Text, so
       /// the index points into TabA and stays valid while pages are hidden; with pages A, B, C and
       /// B hidden, C still returns 2.
       /// </summary>
       public static int X_findPageIndex(this TabControl tc, string tabName, bool chgTabs = true)
       {
           TagTab tt = tc.X_getTagTab();

           int i;
           for(i=0; i<tt.TabA.Count(); i++)
           {
               if(tt.TabA[i].Name == tabName)         //Name needs beginning and terminating double-quote
               { break; }
               else if(tt.TabA[i].Text == tabName)    //Text doesn't have qotes
               { break; }
           }
           // Reaching the end without a break means no page matched, which shows a message box and
           // returns -1.
           if(i == tt.TabA.Count())
           {
               MessageBox.Show("tab name not found:" + tabName);
               return -1;
           }

           if(chgTabs) tc.SelectedTab = tt.TabA[i];    // i counts hidden tabs too
           return i;
       }

      #endregion // Indexing
      /// <summary>
      /// Unlike X_findPageIndex, this searches only the pages now visible, so a hidden page is
      /// reported as not found. It sets Enabled on the page's direct child controls only.
      /// </summary>
      public static void X_pageControlsEnable(this TabControl tc, string tabName, bool enable)
      {
         int i;
         for(i=0; i<tc.TabCount; i++)
         {
            if(tc.TabPages[i].Name == tabName)         //Name needs beginning and terminating double-quote
            { break; }
            else if(tc.TabPages[i].Text == tabName)    //Text doesn't have qotes
            { break; }
         }

         if(i == tc.TabCount)
         {
            MessageBox.Show("tab name not found:" + tabName);
            return;
         }

         foreach(Control ctrl in tc.TabPages[i].Controls)
            ctrl.Enabled = enable;
      }

      /// <summary>
      /// TabA holds every page in its original order, and TabEnableA holds the matching visibility
      /// flag for each.
      /// </summary>
      public class TagTab
      {
        public TabPage[] TabA {get;set;} = null;
        public bool[] TabEnableA {get;set;} = null;        
      }

      /// <summary>
      /// Selects the tab, updates its flag only when enable has a value, and then rebuilds the
      /// visible pages. The return value is the flag as it stands after any update.
      /// </summary>
      public static bool X_tabStatus(this TabControl tc, string tabName, bool? enable = null) //returns old status
      {
         TagTab tt = tc.X_getTagTab();
         int i = X_findPageIndex(tc,tabName,true);
         if(i < 0) return false;

         if(enable.HasValue) tt.TabEnableA[i] = (bool)enable;

         // Clears the pages and re-adds the enabled ones in stored order, so a reshown page
         // returns to its original place rather than going to the end.
         tc.TabPages.Clear();
         for(var j=0; j<tt.TabA.Count(); j++)
         {
            if(tt.TabEnableA[j]) tc.TabPages.Add(tt.TabA[j]);
         }

         return tt.TabEnableA[i];
      }
   }
   /// <summary>
   /// Button state: the default text and colour used by X_Reset, a Clicked latch set by the Click
   /// handler, and an InProg flag that stops a long action from being entered twice.
   /// </summary>
   public static class X_tagBtn
   {
      public static TagBtn X_getTagBtn(this Button b)
      {
         if(b.Tag != null) return (TagBtn)b.Tag;

         b.Tag = new TagBtn();
         TagBtn tb = (TagBtn)b.Tag;
         tb.TextDef = b.Text;
         tb.BackColorDef = b.BackColor;
         tb.ClickedColor = Color.Empty;
         tb.Clicked = false; //could be clear here only
         // Removing the handler before adding it keeps exactly one btn_Click subscription, even if
         // this code runs again for the same button.
         b.Click -= new System.EventHandler(btn_Click);
         b.Click += new System.EventHandler(btn_Click);
         return tb;
      }

      public class TagBtn
      {
         public string TextDef {get;set;}
         public Color BackColorDef {get;set;}
         public Color ClickedColor {get;set;}
         public bool Clicked {get;set;} = false;
         public bool InProg {get;set;} = false;
      }

      /// <summary>
      /// Returns true while InProg is set, which tells the caller to skip; otherwise it sets InProg
      /// and returns false. InProg stays set until X_Reset clears it.
      /// </summary>
      public static bool X_FuncEnter(this Button b, Color? backColor = null) //true if function already in progress
      {
         TagBtn tb = X_getTagBtn(b);
         if(tb.InProg) return true;
         tb.InProg = true;
         if(backColor.HasValue) b.BackColor = (Color)backColor;
         return false;
      }

      /// <summary>
      /// Reading the tag first records the default colour before it is overwritten here.
      /// </summary>
      public static void X_BackColor(this Button b,Color backColor) //At times user must wait for function to complete.  Tell user that function was seen, waiting...
      {
         TagBtn tb = X_getTagBtn(b);
         b.BackColor = backColor;
      }

      /// <summary>
      /// Restores the text and colour recorded on first access and clears both Clicked and InProg,
      /// which ends an X_FuncEnter section.
      /// </summary>
      public static void X_Reset(this Button b)
      {
         TagBtn tb = X_getTagBtn(b);
         b.Text = tb.TextDef;
         b.BackColor = tb.BackColorDef;
         tb.Clicked = false;
         tb.InProg = false;
      }

      /// <summary>
      /// By default the latch is consumed, so each click reaches the polling code once.
      /// </summary>
      public static bool X_Clicked(this Button b, bool clickReset = true)
      {
         TagBtn tb = X_getTagBtn(b);
         bool ret = tb.Clicked;
         if(clickReset) tb.Clicked = false;
         return ret;
      }

      /// <summary>
      /// ClickedColor is Color.Empty unless a caller sets it, so by default a click only sets the
      /// latch.
      /// </summary>
      private static void btn_Click(object sender, EventArgs e)
      {
         Button b = (Button)sender;
         TagBtn tb = X_getTagBtn(b);
         if(tb.ClickedColor != Color.Empty) b.BackColor = tb.ClickedColor;
         tb.Clicked = true;
      }
      public static void X_TextFast(this Control ctrl, string text) //Added as a method for increasing updating when > 20 Hz.  Quick Measurements when updating even when not changed causes visible flicker
      {
         if(ctrl.Text == text) return;
         ctrl.Text = text;
      }

      public static string X_toStr(this double d, int len = 8)
      {
         return util.dblToFixedLen(d, len, true, false);
      }
   }

   /// <summary>
   /// Shows a CheckBox as a toggle button, green when checked and red when not, with a ValChanged
   /// latch.
   /// </summary>
   public static class X_tagChk
   {
      /// <summary>
      /// Reading the tag hooks chk_Click, so setting Checked may already raise it. The direct call
      /// then sets the colour and ValChanged even when Checked did not change, so ValChanged is
      /// always true after a reset.
      /// </summary>
      public static void X_Reset(this CheckBox c, bool chk = false)
      {
         c.Appearance = Appearance.Button;
         TagChk tc = X_getTagChk(c);

         c.Checked = chk;
         chk_Click(c, EventArgs.Empty); //To eliminate circularity many of the WiFiDMS CheckBoxes use a blank Click event handler
      }
      /// <summary>
      /// Records the off text and the fixed red and green colours; TextOn is left unset here.
      /// </summary>
      private static TagChk X_getTagChk(this CheckBox c)
      {
         if(c.Tag != null) return (TagChk)c.Tag;

         c.Tag = new TagChk();
         TagChk tc = (TagChk)c.Tag;
         tc.TextOff = c.Text;
         tc.ColorOff = util.Colors.Red;
         tc.ColorOn = util.Colors.Green;
         c.CheckedChanged -= new System.EventHandler(chk_Click);
         c.CheckedChanged += new System.EventHandler(chk_Click);
         return tc;
      }

      /// <summary>
      /// Returns whether a change occurred and by default clears the latch, so a polling loop sees
      /// each change once.
      /// </summary>
      public static bool X_getValChanged(this CheckBox c, bool clear = true)
      {
         TagChk tc = X_getTagChk(c);
         if(!tc.ValChanged) return false;
         if(clear) tc.ValChanged = false;
         return true;
      }

      public class TagChk
      {
         public string TextOff {get;set;}
         public Color ColorOff {get;set;}
         public string TextOn {get;set;}
         public Color ColorOn {get;set;}

         public bool ValChanged {get;set;}
      }

      /// <summary>
      /// Hooked to CheckedChanged, so it runs on changes made by code as well as by the user,
      /// recolouring the box and setting ValChanged.
      /// </summary>
      private static void chk_Click(object sender, EventArgs e)
      {
         CheckBox c = (CheckBox)sender;
         TagChk tc = X_getTagChk(c);

         if(c.Checked) c.BackColor = tc.ColorOn;
         else          c.BackColor = tc.ColorOff;

         tc.ValChanged = true;
      }


   }
   public static class X_tagCmb
   {
      /// <summary>
      /// Click opens the drop-down at once, and SelectedIndexChanged sets Changed. Changed starts
      /// as true, so the first X_Changed poll after creation reports a change.
      /// </summary>
      public static TagCmb X_getTagCmb(this ComboBox c)
      {
         if(c.Tag != null) return (TagCmb)c.Tag;

         c.Tag = new TagCmb();
         TagCmb tc = (TagCmb)c.Tag;
         tc.TextDef = c.Text;
         tc.BackColorDef = c.BackColor;
         c.Click -= new System.EventHandler(cmb_Click);
         c.Click += new System.EventHandler(cmb_Click);
         c.SelectedIndexChanged -= new System.EventHandler(cmb_Change);
         c.SelectedIndexChanged += new System.EventHandler(cmb_Change);
         return tc;
      }

      public class TagCmb
      {
          public bool Changed {get;set;} = true;

         public string TextDef {get;set;}
         public Color BackColorDef {get;set;}

         public TextBox TxtCover {get;set;}
      }

      public static void X_Reset(this ComboBox c)
      {
         TagCmb tc = X_getTagCmb(c);
         c.Text = tc.TextDef;
         c.BackColor = tc.BackColorDef;
         X_enabled(c, true);
      }

      /// <summary>
      /// Instead of setting Enabled, disabling lays a read-only TextBox over the combo on its
      /// parent, with the same size, place, text and colour. This needs a non-null Parent. Enabling
      /// removes and disposes that cover.
      /// </summary>
      public static void X_enabled(this ComboBox c, bool enabled)
      {
         TagCmb tc = X_getTagCmb(c);
         if(!enabled)
         {
            // Any existing cover is removed first, so repeated disables do not stack covers.
            if(tc.TxtCover != null) X_enabled(c, true);   // one cover at a time
            tc.TxtCover = new TextBox{Multiline = true, Size = new Size(c.Width,c.Height), Location = new Point(c.Location.X,c.Location.Y), Text = c.Text, ReadOnly = true, BackColor = c.BackColor, BorderStyle = BorderStyle.FixedSingle};
            c.Parent.Controls.Add(tc.TxtCover);
            tc.TxtCover.BringToFront();
            // Closes an open list so it is not left showing above the cover.
            c.DroppedDown = false;
         }
         else
         {
            c.Parent.Controls.Remove(tc.TxtCover);
            tc.TxtCover?.Dispose();
            tc.TxtCover = null;
         }
      }

      private static void cmb_Click(object sender, EventArgs e)
      {
         ComboBox c = (ComboBox)sender;
         c.DroppedDown = true;
      }
      private static void cmb_Change(object sender, EventArgs e)
      {
         ComboBox c = (ComboBox)sender;
         TagCmb tc = X_getTagCmb(c);
         tc.Changed = true;
      }

      /// <summary>
      /// A change counts only once the drop-down is closed, so moving through the open list is not
      /// taken as a final choice; while the list is open, the flag is kept for a later poll.
      /// </summary>
      public static bool X_Changed(this ComboBox cmb, bool reset = true)
      {
         TagCmb tc = X_getTagCmb(cmb);
         bool tmpChg =  (tc.Changed && !cmb.DroppedDown);
         if(tmpChg && reset) tc.Changed = false;
         return tmpChg;
      }


      /// <summary>
      /// Parses each item's text with double.TryParse and current culture; items that fail become
      /// NaN, so indices stay aligned with Items.
      /// </summary>
      public static double[] X_ToDblA(this ComboBox cmb)
      {
         double[] dbla = new double[cmb.Items.Count];
         for(var i=0; i<cmb.Items.Count; i++)
         {
            double d;
            if(double.TryParse(cmb.Items[i].ToString(), out d)) dbla[i] = d;
            else                                                dbla[i] = double.NaN;
         }
         return dbla;
      }

      /// <summary>
      /// Selects the index that util.SelectClosestIndex gives for val and the rounding mode. Once
      /// the tag exists, a changed index sets Changed through cmb_Change. An empty list returns -1
      /// and selects nothing.
      /// </summary>
      public static int X_DblToIndex(this ComboBox cmb, double val, util.ROUNDING rnd = util.ROUNDING.exact)
      {
         if(cmb.Items.Count == 0) return -1;

         cmb.SelectedIndex = util.SelectClosestIndex(cmb.X_ToDblA(), val, rnd);
         return cmb.SelectedIndex;
      }

      /// <summary>
      /// Returns NaN when nothing is selected or the selected item's text is not a number.
      /// </summary>
      public static double X_ToDouble(this ComboBox cmb)
      {
         if(cmb.SelectedIndex < 0) return double.NaN;

         double d;
         if(!double.TryParse(cmb.SelectedItem.ToString(), out d)) d = double.NaN;
         return d;
      }

      /// <summary>
      /// Selects the item whose text matches cc.ToString(). FindStringExact returns -1 when nothing
      /// matches, which clears the selection just as a null cc does.
      /// </summary>
      public static void X_comConnectToCmb(this ComboBox cmb, clsComConnect cc)
      {
         if(cc == null)
         {
            cmb.SelectedIndex = -1;
            return;
         }

         cmb.SelectedIndex = cmb.FindStringExact(cc.ToString());
      }


   }

   /// <summary>
   /// Keeps a TextBox's original colour and a spare boolean, bVal, in Tag.
   /// </summary>
   public static class X_tagTxt
   {
      /// <summary>
      /// If this call is the first access, the current colour is recorded and reapplied, so nothing
      /// changes.
      /// </summary>
      public static void X_Reset(this TextBox c)
      {
          TagTxt tt = c.X_getTagTxt();
          c.BackColor = tt.BackColorDef;
      }
      public static void X_setBval(this TextBox c, bool b)
      {
         TagTxt tt = X_getTagTxt(c);
         tt.bVal = b;
      }
      public static bool X_getBval(this TextBox c)
      {
         TagTxt tt = X_getTagTxt(c);
         return tt.bVal;
      }
      private static TagTxt X_getTagTxt(this TextBox c)
      {
         if(c.Tag != null) return (TagTxt)c.Tag;

         c.Tag = new TagTxt();
         TagTxt tt = (TagTxt)c.Tag;
         tt.TextDef = c.Text;
         tt.BackColorDef = c.BackColor;
         tt.bVal = false;
         return tt;
      }
      public class TagTxt
      {
         public string TextDef {get;set;}
         public Color BackColorDef {get;set;}
         public bool bVal {get;set;}
      }

      /// <summary>
      /// Returns whatever util.strToDbl wrote, with def and the limits passed through, even when it
      /// reports failure; the warning box appears only on failure and only if warning text is
      /// given.
      /// </summary>
      public static double X_toDbl(this TextBox c, string warning = "", double def = double.NaN, double min = double.MinValue, double max = double.MaxValue)
      {
          double d;
          if(!util.strToDbl(out d, c.Text, def, min, max)) if(warning != "") MessageBox.Show(warning);
          return d;
      }

      /// <summary>
      /// Same pattern for integers, with a default of 0.
      /// </summary>
      public static int X_toInt(this TextBox c, string warning = "", int def = 0, int min = int.MinValue, int max = int.MaxValue)
      {
          int i;
          if(!util.strToInt(out i, c.Text, def, min, max)) if(warning != "") MessageBox.Show(warning);
          return i;
      }
   }
   /// <summary>
   /// When BtnAvail is set, a click turns the label into a Reset button for a short time, and a
   /// click on that button is latched into BtnClicked.
   /// </summary>
   public static class X_tagLbl
   {
      public static TagLbl X_Reset(this Label c)
      {
         TagLbl tl = X_getTagLbl(c);
         c.BackColor = tl.BackColorDef;
         return tl;
      }

      public static bool X_getLblBtnClicked(this Label c, bool reset = true)
      {
         TagLbl tl = X_getTagLbl(c);
         bool ret = tl.BtnClicked;
         if(reset) tl.BtnClicked = false;
         return ret;
      }

      /// <summary>
      /// An async void event handler that returns early when apx.funcState reports true for this
      /// handler's name. It shows a Reset button in the label's place for 2 seconds, copies a click
      /// on that button into the label's BtnClicked, then disposes the button and shows the label
      /// again.
      /// </summary>
      private static async void lbl_Click(object sender, EventArgs e)
      {
         if(apx.funcState(nameof(lbl_Click))) return;

         Label c = (Label)sender;

         TagLbl tag = X_getTagLbl(c);
         if(!tag.BtnAvail)  return;

         Button btn = new Button();
         btn.Text = "Reset";
         btn.Size = c.Size;
         btn.Location = c.Location;
         btn.Visible = true;

         // In a TableLayoutPanel the button takes the label's cell and the label is hidden;
         // anywhere else the button is given the label's parent at the same location.
         if(c.Parent is TableLayoutPanel)
         {
            TableLayoutPanel t = (TableLayoutPanel)c.Parent;
            int row = t.GetRow(c);
            int col = t.GetColumn(c);
            c.Hide();
            t.Controls.Add(btn,col,row);
         }
         else
         {
             btn.Parent = c.Parent;
         }

         btn.BringToFront();
         tag.BtnClicked = false;

         btn.Click += new System.EventHandler(lblBtn_Click);

         await Task.Delay(2000);

         // If the button was never clicked, this call creates a new tag whose Clicked is false.
         if(btn.X_getTagBtn().Clicked) c.X_getTagLbl().BtnClicked = true;

         btn.Dispose();
         c.Show();
         apx.setFuncState(apx.E_FuncState.off,nameof(lbl_Click));
      }

      private static void lblBtn_Click(object sender, EventArgs e)
      {
         Button b = (Button)sender;
         b.X_getTagBtn().Clicked = true;
         b.BackColor = util.Colors.Green; //Want to indicate response was seen
      }
      public class TagLbl
      {
         public string TextDef {get;set;}
         public Color BackColorDef {get;set;}
         public bool bVal {get;set;}

         /// <summary>
         /// Because BtnAvail starts false, the Reset button appears only after a caller sets it
         /// through X_getTagLbl.
         /// </summary>
         public bool BtnAvail {get;set;} = false;
         public bool BtnClicked {get;set;} = false;
      }

      public static TagLbl X_getTagLbl(this Label c)
      {
         if(c.Tag != null) return (TagLbl)c.Tag;

         c.Tag = new TagLbl();
         TagLbl tl = (TagLbl)c.Tag;
         tl.TextDef = c.Text;
         tl.BackColorDef = c.BackColor;
         tl.bVal = false;
         c.Click -= new System.EventHandler(lbl_Click);
         c.Click += new System.EventHandler(lbl_Click);
         return tl;
      }

   }

   public static class X_util
   {
      /// <summary>
      /// Replaces c's items with the same item objects held by cmb; the objects are shared, not
      /// copied.
      /// </summary>
      public static void X_copyItems(this ComboBox c, ComboBox cmb)
      {
         c.Items.Clear();
         foreach(object o in cmb.Items)
         {
            c.Items.Add(o);
         }
      }

//#################################
//                               
//   HEX conversion              
//                               
//#################################

         public static int X_HexToInt(this byte b)
         {
            // Maps one ASCII hex digit to 0–15; for example, 'c' gives 2 + 10 = 12. Any other byte
            // returns 0, the same as '0'.
            if(b >= '0' && b <= '9')      {return ((b - (byte)'0'));       }
            else if(b >= 'a' && b <= 'f') {return ((b - (byte)'a') + 10);  }
            else if(b >= 'A' && b <= 'F') {return ((b - (byte)'A') + 10);  }
            else                          {return 0;}
         }

//#################################
//                               
//   ConcurrentQueue             
//                               
//#################################

      public static void X_Clear<T>(this System.Collections.Concurrent.ConcurrentQueue<T> queue, int maxSize = 0)
      {
         T temp;
         // Dequeues the oldest items until at most maxSize remain, so 10 items with maxSize 3
         // drops 7, and the default of 0 empties the queue. Other threads may enqueue meanwhile,
         // so Count is only a snapshot.
         if(queue.Count <= maxSize) return;
         while(queue.TryDequeue(out temp))
         {
            if(queue.Count <= maxSize) return;
         }
      }

      /// <summary>
      /// Polls every 10 ms and returns the first packet, or null after timeout ms, so 1000 allows
      /// up to 100 tries. Delay steps are counted, not timed, so the real wait can be longer, and a
      /// timeout of 0 or less returns null without trying.
      /// </summary>
      public static async Task<Packet> X_dqTimed(this System.Collections.Concurrent.ConcurrentQueue<Packet>  queue, int timeout = 1000)
      {
          while(timeout > 0)
          {
              Packet str;
              if(queue.TryDequeue(out str)) return str;
              await Task.Delay(10);
              timeout -= 10;
          }

         return null;
      }
      /// <summary>
      /// String version, which returns string.Empty on timeout, so a queued empty string looks the
      /// same as a timeout.
      /// </summary>
      public static async Task<string> X_dqTimed(this System.Collections.Concurrent.ConcurrentQueue<string>  queue, int timeout = 1000)
      {
         while(timeout > 0)
         {
            string str;
            if(queue.TryDequeue(out str)) return str;
            await Task.Delay(10);
            timeout -= 10;
         }

         return string.Empty;
      }

      /// <summary>
      /// True only when the head packet's Str starts with "T "; the packet stays in the queue.
      /// </summary>
      public static bool X_peakT(this System.Collections.Concurrent.ConcurrentQueue<Packet> queue)
      {
          if(queue.Count == 0) return false;

          Packet str;
          if(queue.TryPeek(out str))
          {
             if(str.Str.StartsWith("T ")) return true;
          }

          return false;
      }

      /// <summary>
      /// String version of the same peek.
      /// </summary>
      public static bool X_peakT(this System.Collections.Concurrent.ConcurrentQueue<string> queue)
      {
         if(queue.Count == 0) return false;
            
         string str;
         if(queue.TryPeek(out str))
         {
            if(str.StartsWith("T ")) return true;
         }

         return false;
      }
//#################################

      public static bool X_DisplayLoop_toInt(this TextBox txt, clsConfigValint val)
      {
         // While the box has focus, it is left alone and the method returns false. Otherwise the
         // text is parsed with ValW as the default and Min and Max as limits, and the result is
         // stored in ValW and written back to the text.
         if(txt.Focused) return false;
         string s = txt.Text;
         int si;
         util.strToInt(out si, s, val.ValW, val.Min, val.Max);
         val.ValW = si;
         txt.Text = si.ToString();
         return true;
      }
      /// <summary>
      /// Returns defaultValue for a null list or an index outside 0 to Count−1; for example, index
      /// 3 on a list of 3 items.
      /// </summary>
      public static string X_SafeGet(this System.Collections.Generic.List<string> lst, int index, string defaultValue = "")
      {
         if (lst != null && index >= 0 && index < lst.Count)
         {
            return lst[index];
         }
         return defaultValue;
      }
   }
}
