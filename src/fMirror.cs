/*
 * Keeps groups of WinForms controls mirrored, so that a change in one member is pushed to every
 * other member of its group. Each setup call builds one handler for its group and attaches it to
 * every member. While writing to a target, the handler detaches itself from that target, so the
 * write does not fire the handler again and bounce back.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;
using static TagState_v1.clsKVAx;
using static TagState_v1.util;
using static TagState_v1.frmDMS;
using System.Security.Policy;
using TagState_v1.Properties;
using System.IO.Pipes;

namespace TagState_v1
{
    public class clsMirror
    {
        public void setupComboBoxSync(params ComboBox[] comboBoxes)
        {
            // The handler starts as null so the lambda can refer to its own delegate when it
            // detaches and reattaches itself.
            EventHandler comboBoxChanged = null;
            comboBoxChanged = (sender, e) =>
            {
                ComboBox changedComboBox = sender as ComboBox;
                if (changedComboBox != null)
                {
                    // An index of -1 (no selection) is copied too. Targets should hold matching
                    // items, because an index beyond a target's item count makes the assignment
                    // throw.
                    int selectedIndex = changedComboBox.SelectedIndex;

                    foreach (ComboBox comboBox in comboBoxes)
                    {
                        if (comboBox != changedComboBox)
                        {
                            comboBox.SelectedIndexChanged -= comboBoxChanged;
                            comboBox.SelectedIndex = selectedIndex;
                            comboBox.SelectedIndexChanged += comboBoxChanged;
                        }
                    }
                }
            };
            foreach (ComboBox comboBox in comboBoxes)
            {
                comboBox.SelectedIndexChanged += comboBoxChanged;
            }
        }
        public void setupTextBoxSync(params TextBox[] textBoxes)
        {
            EventHandler textBoxChanged = null;
            textBoxChanged = (sender, e) =>
            {
                TextBox changedTextBox = sender as TextBox;
                if (changedTextBox != null)
                {
                    string text = changedTextBox.Text;
                    // Text and back colour are both copied on either event, so a text change also
                    // overwrites the targets' colours.
                    var backColor = changedTextBox.BackColor;
                    foreach (TextBox textBox in textBoxes)
                    {
                        if (textBox != changedTextBox)
                        {
                            textBox.TextChanged -= textBoxChanged;
                            // Both events are detached because setting either property raises its
                            // own event.
                            textBox.BackColorChanged-= textBoxChanged;
                            textBox.Text = text;
                            textBox.BackColor = backColor;
                            textBox.TextChanged += textBoxChanged;
                            textBox.BackColorChanged += textBoxChanged;
                        }
                    }
                }
            };
            foreach (TextBox textBox in textBoxes)
            {
                textBox.TextChanged += textBoxChanged;
                textBox.BackColorChanged += textBoxChanged;

            }
        }

    }
}
