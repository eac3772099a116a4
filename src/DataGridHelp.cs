using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TagState_v1
{
	/// <summary>
	/// Attaches itself to a DataGridView through Tag and sets UImodChanged whenever the rows
	/// change.
	/// </summary>
	public class clsDataGrid 
	{
		public bool UImodChanged { get; set; } = false;
		// constructor
		public clsDataGrid(DataGridView dgv, clsCalTable ct, clsUOM.E_UOM uom, bool allowEdit = false, bool reloadDT = true)
		{
			// Invalid data leaves the grid untouched and Tag unset, so getClsDataGrid builds a new
			// instance on its next call.
			if (!ct.ValidData()) return;	// plus required minimum rows
			dgv.Tag = this;
			DataGridEdit(dgv, allowEdit);
			DataGridEvents(dgv);
			dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			if(reloadDT)dgv.DataSource = ct.toDT(uom);
			else dgv.DataSource = ct.Dt;
			// The bound table must contain Distance and Signal columns; a missing one fails here.
			dgv.Columns["Distance"].DefaultCellStyle.Format = "G6";
			dgv.Columns["Signal"].DefaultCellStyle.Format = "N6";
			UImodChanged = false;	// binding the table is no user edit
		}
		// define statics
		public static clsDataGrid getClsDataGrid(DataGridView dgv, clsCalTable ct, clsUOM.E_UOM uom, bool allowEdit = false, bool reloadDT = true)
		{
			clsDataGrid rtn;
			// Reuses the instance stored in Tag, so later calls ignore ct, uom and the flags.
			if (dgv.Tag == null) rtn = new clsDataGrid(dgv, ct, uom, allowEdit, reloadDT) ;
			else rtn = (clsDataGrid)dgv.Tag;
			return rtn;
		}
		public void DataGridEdit(DataGridView dgv, bool allowEdit = false)
		{   // data grid editing is a big pain try to tie it down and see if we can make user friendly
			dgv.CancelEdit();
			dgv.ReadOnly = !allowEdit;
			dgv.AllowUserToAddRows = allowEdit;
			dgv.AllowUserToDeleteRows = allowEdit;
			dgv.RowHeadersVisible = allowEdit;
		}
		public void DeleteRow(DataGridView dgv)
		{   // good ol gridview offers no row deleteion option with cell selections just roll our own
			var x = dgv.SelectedCells;
			if (x == null || x.Count == 0) return;
			DataGridViewRow r = dgv.SelectedCells[0].OwningRow;
			if (r.IsNewRow) return;		// the blank row for adding is not a row yet
			dgv.Rows.Remove(r);
			UImodChanged = true;
		}
		public void DataGridEvents(DataGridView dgv)
		{   // gotta be a better way to do this, but appears there are no handlers defined
			// which apply to all DataGridView objects. 
			// no harm in deleteing non existing handlers
			dgv.UserAddedRow -= new DataGridViewRowEventHandler(dgv_UserChange);
			// Each handler is removed before it is added, so setting up the same grid twice never
			// attaches it twice.
			dgv.UserAddedRow += new DataGridViewRowEventHandler(dgv_UserChange);
			dgv.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(dgv_UserChange);
			dgv.RowsRemoved += new DataGridViewRowsRemovedEventHandler(dgv_UserChange);
			dgv.RowValidated -= new DataGridViewCellEventHandler(dgv_UserChange);
			dgv.RowValidated += new DataGridViewCellEventHandler(dgv_UserChange);
			dgv.RowStateChanged -= new DataGridViewRowStateChangedEventHandler(dgv_UserChange);
			dgv.RowStateChanged += new DataGridViewRowStateChangedEventHandler(dgv_UserChange);
			dgv.RowsAdded -= new DataGridViewRowsAddedEventHandler(dgv_UserChange);
			dgv.RowsAdded += new DataGridViewRowsAddedEventHandler(dgv_UserChange);
			dgv.KeyPress -= new KeyPressEventHandler(dgv_UserChange);
			dgv.KeyPress += new KeyPressEventHandler(dgv_UserChange);
			dgv.DataError -= new DataGridViewDataErrorEventHandler(dgvCal_DataError);
			dgv.DataError += new DataGridViewDataErrorEventHandler(dgvCal_DataError);
		}
		public void dgv_UserChange(object sender, EventArgs e)
		{   // just tracks user modification, other event handlers test
			UImodChanged = true;
		}
		public void dgvCal_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{   // awful error mesage about worng data type in grid
			DataGridView dgv = (DataGridView)sender;
			// Having any handler suppresses the default error dialog; cancelling restores the
			// cell's previous value.
			dgv.CancelEdit();
		}
	}
}
