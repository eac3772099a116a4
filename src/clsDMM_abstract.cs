/*
 * Base for meter drivers: subclasses implement Init and GetVoltMeter, and the two helper Init
 * overloads reopen with the stored ComCon or with the clsComConnect selected in a combo box.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace TagState_v1
{
    public abstract class DMM
    {
        public enum E_DMMtype { K2700, S3055 }

        public clsComConnect ComCon;
        public clsCom Com;

        public  bool SuppressErrors { get; set; } = false;

        public abstract Task<bool> Init(clsComConnect comCon);
        public abstract Task<double> GetVoltMeter(int ch);

        //====================initializers

        public async Task<bool> Init()
        {
            return await Init(ComCon);
        }

        public async Task<bool> Init(ComboBox cmb)
        {
            bool rtn = await Init((clsComConnect)cmb.SelectedItem);
            return rtn;
        }
    }

}
