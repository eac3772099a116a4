namespace TagState_v1
{
    partial class frmDMS
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend3 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.tblMain = new System.Windows.Forms.TableLayoutPanel();
            this.btnMain_Connect = new System.Windows.Forms.Button();
            this.btnMain_Display = new System.Windows.Forms.Button();
            this.btnMain_Graph = new System.Windows.Forms.Button();
            this.btnMain_Admin = new System.Windows.Forms.Button();
            this.btnMain_Exit = new System.Windows.Forms.Button();
            this.tabcMain = new System.Windows.Forms.TabControl();
            this.lblStatus2 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.tabWiFi = new System.Windows.Forms.TabPage();
            this.tabDisplay = new System.Windows.Forms.TabPage();
            this.tabGraph = new System.Windows.Forms.TabPage();
            this.tabConfig = new System.Windows.Forms.TabPage();
            this.tabF_Cal = new System.Windows.Forms.TabPage();
            this.btnWiFiStart = new System.Windows.Forms.Button();
            this.lsbAvail_IP = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTxIP = new System.Windows.Forms.TextBox();
            this.btnTxIP = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBroadcast = new System.Windows.Forms.TextBox();
            this.btnFcConnect = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnFcTerm0 = new System.Windows.Forms.Button();
            this.txtFcTerm = new System.Windows.Forms.TextBox();
            this.btnComWiFiAPscan = new System.Windows.Forms.Button();
            this.txtAPscan = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtWifiSnR1 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtWifiSnR2 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtWifiSnR3 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtWifiSnR4 = new System.Windows.Forms.TextBox();
            this.btnWifiSensorStart = new System.Windows.Forms.Button();
            this.btnWifiStandby = new System.Windows.Forms.Button();
            this.btnUsbConnect = new System.Windows.Forms.Button();
            this.chkSaveData = new System.Windows.Forms.CheckBox();
            this.label42 = new System.Windows.Forms.Label();
            this.txtSaveDataFile = new System.Windows.Forms.TextBox();
            this.btnSaveDefaults = new System.Windows.Forms.Button();
            this.tblDisplay = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblDisplay_tareN0 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lblDisplay_distnC1 = new System.Windows.Forms.Label();
            this.lblDisplay_tareN1 = new System.Windows.Forms.Label();
            this.lblDisplay_signal1 = new System.Windows.Forms.Label();
            this.lblDisplay_snr1 = new System.Windows.Forms.Label();
            this.lblDisplay_temp1 = new System.Windows.Forms.Label();
            this.lblDisplay_angleX1 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblDisplay_distnC2 = new System.Windows.Forms.Label();
            this.lblDisplay_tareN2 = new System.Windows.Forms.Label();
            this.lblDisplay_signal2 = new System.Windows.Forms.Label();
            this.lblDisplay_snr2 = new System.Windows.Forms.Label();
            this.lblDisplay_temp2 = new System.Windows.Forms.Label();
            this.lblDisplay_angleX2 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lblDisplay_distnC3 = new System.Windows.Forms.Label();
            this.lblDisplay_tareN3 = new System.Windows.Forms.Label();
            this.lblDisplay_signal3 = new System.Windows.Forms.Label();
            this.lblDisplay_snr3 = new System.Windows.Forms.Label();
            this.lblDisplay_temp3 = new System.Windows.Forms.Label();
            this.lblDisplay_angleX3 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblDisplay_distnC4 = new System.Windows.Forms.Label();
            this.lblDisplay_tareN4 = new System.Windows.Forms.Label();
            this.lblDisplay_signal4 = new System.Windows.Forms.Label();
            this.lblDisplay_snr4 = new System.Windows.Forms.Label();
            this.lblDisplay_temp4 = new System.Windows.Forms.Label();
            this.lblDisplay_angleX4 = new System.Windows.Forms.Label();
            this.chtCMS = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chkGraph_R1 = new System.Windows.Forms.CheckBox();
            this.lblGraph_tareN1 = new System.Windows.Forms.Label();
            this.chkGraph_R2 = new System.Windows.Forms.CheckBox();
            this.lblGraph_tareN2 = new System.Windows.Forms.Label();
            this.chkGraph_R3 = new System.Windows.Forms.CheckBox();
            this.lblGraph_tareN3 = new System.Windows.Forms.Label();
            this.chkGraph_R4 = new System.Windows.Forms.CheckBox();
            this.lblGraph_tareN4 = new System.Windows.Forms.Label();
            this.btnGraph_clear = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.cmbConfig_rowSelect = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbConfig_cals = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbConfig_avg = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.cmbConfig_uom = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtConfig_gain = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtConfig_setTemp = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.lblConfig_distnC = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.lblConfig_tareN = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.lblConfig_signal = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.lblConfig_snr = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.lblConfig_temp = new System.Windows.Forms.Label();
            this.chkConfigFilterDataToFile = new System.Windows.Forms.CheckBox();
            this.btnConfig_deskTopMode = new System.Windows.Forms.Button();
            this.chtConfig = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.label28 = new System.Windows.Forms.Label();
            this.cmbFcal_com = new System.Windows.Forms.ComboBox();
            this.label29 = new System.Windows.Forms.Label();
            this.cmbFcal_stage = new System.Windows.Forms.ComboBox();
            this.btnFcalConnect = new System.Windows.Forms.Button();
            this.btnFcal_test = new System.Windows.Forms.Button();
            this.label30 = new System.Windows.Forms.Label();
            this.cmbFcal_cals = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.cmbFcal_avg = new System.Windows.Forms.ComboBox();
            this.label32 = new System.Windows.Forms.Label();
            this.cmbFcal_uom = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.txtFcal_gain = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.txtFcal_setTemp = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.lblFcal_distnC = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.lblFcal_signal = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.lblFcal_snr = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.lblFcal_temp = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.txtFcal_Range = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.txtFcal_Pnts = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.txtFcal_delay = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.txtFcal_Descr = new System.Windows.Forms.TextBox();
            this.btnFcal_DA = new System.Windows.Forms.Button();
            this.btnFcal_TW = new System.Windows.Forms.Button();
            this.txtFcal_status = new System.Windows.Forms.TextBox();
            this.txtFcal_sigSave = new System.Windows.Forms.TextBox();
            this.chtFCal = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.txtFcal_err = new System.Windows.Forms.TextBox();
            this.tblMain.SuspendLayout();
            this.tabcMain.SuspendLayout();
            this.tabWiFi.SuspendLayout();
            this.tabDisplay.SuspendLayout();
            this.tabGraph.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.tabF_Cal.SuspendLayout();
            this.tblDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chtCMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtFCal)).BeginInit();
            this.SuspendLayout();
            // 
            // tblMain
            // 
            this.tblMain.Controls.Add(this.btnMain_Connect, 0, 0);
            this.tblMain.Controls.Add(this.btnMain_Display, 0, 1);
            this.tblMain.Controls.Add(this.btnMain_Graph, 0, 2);
            this.tblMain.Controls.Add(this.btnMain_Admin, 0, 3);
            this.tblMain.Controls.Add(this.btnMain_Exit, 0, 4);
            this.tblMain.ColumnCount = 1;
            this.tblMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.tblMain.Location = new System.Drawing.Point(0, 0);
            this.tblMain.Name = "tblMain";
            this.tblMain.RowCount = 5;
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblMain.Size = new System.Drawing.Size(130, 600);
            this.tblMain.TabIndex = 0;
            // 
            // btnMain_Connect
            // 
            this.btnMain_Connect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMain_Connect.Name = "btnMain_Connect";
            this.btnMain_Connect.Text = "Connect";
            this.btnMain_Connect.UseVisualStyleBackColor = true;
            this.btnMain_Connect.Click += new System.EventHandler(this.btnMain_Menu_Click);
            // 
            // btnMain_Display
            // 
            this.btnMain_Display.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMain_Display.Name = "btnMain_Display";
            this.btnMain_Display.Text = "Display";
            this.btnMain_Display.UseVisualStyleBackColor = true;
            this.btnMain_Display.Click += new System.EventHandler(this.btnMain_Menu_Click);
            // 
            // btnMain_Graph
            // 
            this.btnMain_Graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMain_Graph.Name = "btnMain_Graph";
            this.btnMain_Graph.Text = "Graph";
            this.btnMain_Graph.UseVisualStyleBackColor = true;
            this.btnMain_Graph.Click += new System.EventHandler(this.btnMain_Menu_Click);
            // 
            // btnMain_Admin
            // 
            this.btnMain_Admin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMain_Admin.Name = "btnMain_Admin";
            this.btnMain_Admin.Text = "Admin";
            this.btnMain_Admin.UseVisualStyleBackColor = true;
            this.btnMain_Admin.Click += new System.EventHandler(this.btnMain_Menu_Click);
            // 
            // btnMain_Exit
            // 
            this.btnMain_Exit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMain_Exit.Name = "btnMain_Exit";
            this.btnMain_Exit.Text = "Exit";
            this.btnMain_Exit.UseVisualStyleBackColor = true;
            this.btnMain_Exit.Click += new System.EventHandler(this.btnMain_Menu_Click);
            // 
            // tabcMain
            // 
            this.tabcMain.Controls.Add(this.tabWiFi);
            this.tabcMain.Controls.Add(this.tabDisplay);
            this.tabcMain.Controls.Add(this.tabGraph);
            this.tabcMain.Controls.Add(this.tabConfig);
            this.tabcMain.Controls.Add(this.tabF_Cal);
            this.tabcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabcMain.Location = new System.Drawing.Point(130, 0);
            this.tabcMain.Name = "tabcMain";
            this.tabcMain.SelectedIndex = 0;
            this.tabcMain.Size = new System.Drawing.Size(870, 600);
            this.tabcMain.TabIndex = 1;
            // 
            // lblStatus2
            // 
            this.lblStatus2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblStatus2.Location = new System.Drawing.Point(0, 600);
            this.lblStatus2.Name = "lblStatus2";
            this.lblStatus2.Size = new System.Drawing.Size(1000, 20);
            this.lblStatus2.Text = "rssi:";
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblStatus.Location = new System.Drawing.Point(0, 620);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(1000, 20);
            this.lblStatus.Text = "status";
            // 
            // tabWiFi
            // 
            this.tabWiFi.Controls.Add(this.btnWiFiStart);
            this.tabWiFi.Controls.Add(this.lsbAvail_IP);
            this.tabWiFi.Controls.Add(this.label1);
            this.tabWiFi.Controls.Add(this.txtTxIP);
            this.tabWiFi.Controls.Add(this.btnTxIP);
            this.tabWiFi.Controls.Add(this.label2);
            this.tabWiFi.Controls.Add(this.txtBroadcast);
            this.tabWiFi.Controls.Add(this.btnFcConnect);
            this.tabWiFi.Controls.Add(this.btnClear);
            this.tabWiFi.Controls.Add(this.btnFcTerm0);
            this.tabWiFi.Controls.Add(this.txtFcTerm);
            this.tabWiFi.Controls.Add(this.btnComWiFiAPscan);
            this.tabWiFi.Controls.Add(this.txtAPscan);
            this.tabWiFi.Controls.Add(this.label3);
            this.tabWiFi.Controls.Add(this.txtWifiSnR1);
            this.tabWiFi.Controls.Add(this.label4);
            this.tabWiFi.Controls.Add(this.txtWifiSnR2);
            this.tabWiFi.Controls.Add(this.label5);
            this.tabWiFi.Controls.Add(this.txtWifiSnR3);
            this.tabWiFi.Controls.Add(this.label6);
            this.tabWiFi.Controls.Add(this.txtWifiSnR4);
            this.tabWiFi.Controls.Add(this.btnWifiSensorStart);
            this.tabWiFi.Controls.Add(this.btnWifiStandby);
            this.tabWiFi.Controls.Add(this.btnUsbConnect);
            this.tabWiFi.Controls.Add(this.chkSaveData);
            this.tabWiFi.Controls.Add(this.label42);
            this.tabWiFi.Controls.Add(this.txtSaveDataFile);
            this.tabWiFi.Controls.Add(this.btnSaveDefaults);
            this.tabWiFi.Location = new System.Drawing.Point(4, 22);
            this.tabWiFi.Name = "tabWiFi";
            this.tabWiFi.Padding = new System.Windows.Forms.Padding(3);
            this.tabWiFi.Size = new System.Drawing.Size(862, 574);
            this.tabWiFi.TabIndex = 2;
            this.tabWiFi.Text = "WiFi";
            this.tabWiFi.UseVisualStyleBackColor = true;
            this.tabWiFi.Click += new System.EventHandler(this.tabWiFi_Click);
            // 
            // tabDisplay
            // 
            this.tabDisplay.Controls.Add(this.tblDisplay);
            this.tabDisplay.Location = new System.Drawing.Point(4, 22);
            this.tabDisplay.Name = "tabDisplay";
            this.tabDisplay.Padding = new System.Windows.Forms.Padding(3);
            this.tabDisplay.Size = new System.Drawing.Size(862, 574);
            this.tabDisplay.TabIndex = 3;
            this.tabDisplay.Text = "Display";
            this.tabDisplay.UseVisualStyleBackColor = true;
            // 
            // tabGraph
            // 
            this.tabGraph.Controls.Add(this.chtCMS);
            this.tabGraph.Controls.Add(this.chkGraph_R1);
            this.tabGraph.Controls.Add(this.lblGraph_tareN1);
            this.tabGraph.Controls.Add(this.chkGraph_R2);
            this.tabGraph.Controls.Add(this.lblGraph_tareN2);
            this.tabGraph.Controls.Add(this.chkGraph_R3);
            this.tabGraph.Controls.Add(this.lblGraph_tareN3);
            this.tabGraph.Controls.Add(this.chkGraph_R4);
            this.tabGraph.Controls.Add(this.lblGraph_tareN4);
            this.tabGraph.Controls.Add(this.btnGraph_clear);
            this.tabGraph.Location = new System.Drawing.Point(4, 22);
            this.tabGraph.Name = "tabGraph";
            this.tabGraph.Padding = new System.Windows.Forms.Padding(3);
            this.tabGraph.Size = new System.Drawing.Size(862, 574);
            this.tabGraph.TabIndex = 4;
            this.tabGraph.Text = "Graph";
            this.tabGraph.UseVisualStyleBackColor = true;
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.label17);
            this.tabConfig.Controls.Add(this.cmbConfig_rowSelect);
            this.tabConfig.Controls.Add(this.label18);
            this.tabConfig.Controls.Add(this.cmbConfig_cals);
            this.tabConfig.Controls.Add(this.label19);
            this.tabConfig.Controls.Add(this.cmbConfig_avg);
            this.tabConfig.Controls.Add(this.label20);
            this.tabConfig.Controls.Add(this.cmbConfig_uom);
            this.tabConfig.Controls.Add(this.label21);
            this.tabConfig.Controls.Add(this.txtConfig_gain);
            this.tabConfig.Controls.Add(this.label22);
            this.tabConfig.Controls.Add(this.txtConfig_setTemp);
            this.tabConfig.Controls.Add(this.label23);
            this.tabConfig.Controls.Add(this.lblConfig_distnC);
            this.tabConfig.Controls.Add(this.label24);
            this.tabConfig.Controls.Add(this.lblConfig_tareN);
            this.tabConfig.Controls.Add(this.label25);
            this.tabConfig.Controls.Add(this.lblConfig_signal);
            this.tabConfig.Controls.Add(this.label26);
            this.tabConfig.Controls.Add(this.lblConfig_snr);
            this.tabConfig.Controls.Add(this.label27);
            this.tabConfig.Controls.Add(this.lblConfig_temp);
            this.tabConfig.Controls.Add(this.chkConfigFilterDataToFile);
            this.tabConfig.Controls.Add(this.btnConfig_deskTopMode);
            this.tabConfig.Controls.Add(this.chtConfig);
            this.tabConfig.Location = new System.Drawing.Point(4, 22);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tabConfig.Size = new System.Drawing.Size(862, 574);
            this.tabConfig.TabIndex = 5;
            this.tabConfig.Text = "Config";
            this.tabConfig.UseVisualStyleBackColor = true;
            // 
            // tabF_Cal
            // 
            this.tabF_Cal.Controls.Add(this.label28);
            this.tabF_Cal.Controls.Add(this.cmbFcal_com);
            this.tabF_Cal.Controls.Add(this.label29);
            this.tabF_Cal.Controls.Add(this.cmbFcal_stage);
            this.tabF_Cal.Controls.Add(this.btnFcalConnect);
            this.tabF_Cal.Controls.Add(this.btnFcal_test);
            this.tabF_Cal.Controls.Add(this.label30);
            this.tabF_Cal.Controls.Add(this.cmbFcal_cals);
            this.tabF_Cal.Controls.Add(this.label31);
            this.tabF_Cal.Controls.Add(this.cmbFcal_avg);
            this.tabF_Cal.Controls.Add(this.label32);
            this.tabF_Cal.Controls.Add(this.cmbFcal_uom);
            this.tabF_Cal.Controls.Add(this.label33);
            this.tabF_Cal.Controls.Add(this.txtFcal_gain);
            this.tabF_Cal.Controls.Add(this.label34);
            this.tabF_Cal.Controls.Add(this.txtFcal_setTemp);
            this.tabF_Cal.Controls.Add(this.label35);
            this.tabF_Cal.Controls.Add(this.lblFcal_distnC);
            this.tabF_Cal.Controls.Add(this.label36);
            this.tabF_Cal.Controls.Add(this.lblFcal_signal);
            this.tabF_Cal.Controls.Add(this.label37);
            this.tabF_Cal.Controls.Add(this.lblFcal_snr);
            this.tabF_Cal.Controls.Add(this.label38);
            this.tabF_Cal.Controls.Add(this.lblFcal_temp);
            this.tabF_Cal.Controls.Add(this.label39);
            this.tabF_Cal.Controls.Add(this.txtFcal_Range);
            this.tabF_Cal.Controls.Add(this.label40);
            this.tabF_Cal.Controls.Add(this.txtFcal_Pnts);
            this.tabF_Cal.Controls.Add(this.label41);
            this.tabF_Cal.Controls.Add(this.txtFcal_delay);
            this.tabF_Cal.Controls.Add(this.label43);
            this.tabF_Cal.Controls.Add(this.txtFcal_Descr);
            this.tabF_Cal.Controls.Add(this.btnFcal_DA);
            this.tabF_Cal.Controls.Add(this.btnFcal_TW);
            this.tabF_Cal.Controls.Add(this.txtFcal_status);
            this.tabF_Cal.Controls.Add(this.txtFcal_sigSave);
            this.tabF_Cal.Controls.Add(this.chtFCal);
            this.tabF_Cal.Controls.Add(this.txtFcal_err);
            this.tabF_Cal.Location = new System.Drawing.Point(4, 22);
            this.tabF_Cal.Name = "tabF_Cal";
            this.tabF_Cal.Padding = new System.Windows.Forms.Padding(3);
            this.tabF_Cal.Size = new System.Drawing.Size(862, 574);
            this.tabF_Cal.TabIndex = 6;
            this.tabF_Cal.Text = "F_Cal";
            this.tabF_Cal.UseVisualStyleBackColor = true;
            // 
            // btnWiFiStart
            // 
            this.btnWiFiStart.Location = new System.Drawing.Point(10, 10);
            this.btnWiFiStart.Name = "btnWiFiStart";
            this.btnWiFiStart.Size = new System.Drawing.Size(110, 30);
            this.btnWiFiStart.TabIndex = 7;
            this.btnWiFiStart.Text = "WiFi Scan";
            this.btnWiFiStart.UseVisualStyleBackColor = true;
            this.btnWiFiStart.Click += new System.EventHandler(this.btnLoopStart_Click);
            // 
            // lsbAvail_IP
            // 
            this.lsbAvail_IP.FormattingEnabled = true;
            this.lsbAvail_IP.Location = new System.Drawing.Point(10, 50);
            this.lsbAvail_IP.Name = "lsbAvail_IP";
            this.lsbAvail_IP.Size = new System.Drawing.Size(200, 160);
            this.lsbAvail_IP.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(220, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "Send";
            // 
            // txtTxIP
            // 
            this.txtTxIP.Location = new System.Drawing.Point(280, 50);
            this.txtTxIP.Name = "txtTxIP";
            this.txtTxIP.Size = new System.Drawing.Size(200, 20);
            this.txtTxIP.TabIndex = 9;
            this.txtTxIP.Text = "getConfig";
            // 
            // btnTxIP
            // 
            this.btnTxIP.Location = new System.Drawing.Point(490, 47);
            this.btnTxIP.Name = "btnTxIP";
            this.btnTxIP.Size = new System.Drawing.Size(80, 25);
            this.btnTxIP.TabIndex = 10;
            this.btnTxIP.Text = "Send";
            this.btnTxIP.UseVisualStyleBackColor = true;
            this.btnTxIP.Click += new System.EventHandler(this.btnTxIP_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(220, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "Broadcast";
            // 
            // txtBroadcast
            // 
            this.txtBroadcast.Location = new System.Drawing.Point(280, 80);
            this.txtBroadcast.Name = "txtBroadcast";
            this.txtBroadcast.Size = new System.Drawing.Size(200, 20);
            this.txtBroadcast.TabIndex = 11;
            this.txtBroadcast.Click += new System.EventHandler(this.txtBroadcast_Click);
            // 
            // btnFcConnect
            // 
            this.btnFcConnect.Location = new System.Drawing.Point(220, 110);
            this.btnFcConnect.Name = "btnFcConnect";
            this.btnFcConnect.Size = new System.Drawing.Size(90, 25);
            this.btnFcConnect.TabIndex = 12;
            this.btnFcConnect.Text = "Terminal";
            this.btnFcConnect.UseVisualStyleBackColor = true;
            this.btnFcConnect.Click += new System.EventHandler(this.btnFcConnect_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(320, 110);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 25);
            this.btnClear.TabIndex = 13;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnFcTerm0
            // 
            this.btnFcTerm0.Location = new System.Drawing.Point(410, 110);
            this.btnFcTerm0.Name = "btnFcTerm0";
            this.btnFcTerm0.Size = new System.Drawing.Size(80, 25);
            this.btnFcTerm0.TabIndex = 14;
            this.btnFcTerm0.Text = "Term 0";
            this.btnFcTerm0.UseVisualStyleBackColor = true;
            this.btnFcTerm0.Click += new System.EventHandler(this.btnFcTerm0_Click);
            // 
            // txtFcTerm
            // 
            this.txtFcTerm.Location = new System.Drawing.Point(220, 140);
            this.txtFcTerm.Multiline = true;
            this.txtFcTerm.Name = "txtFcTerm";
            this.txtFcTerm.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFcTerm.Size = new System.Drawing.Size(400, 220);
            this.txtFcTerm.TabIndex = 15;
            // 
            // btnComWiFiAPscan
            // 
            this.btnComWiFiAPscan.Location = new System.Drawing.Point(640, 10);
            this.btnComWiFiAPscan.Name = "btnComWiFiAPscan";
            this.btnComWiFiAPscan.Size = new System.Drawing.Size(110, 30);
            this.btnComWiFiAPscan.TabIndex = 16;
            this.btnComWiFiAPscan.Text = "AP Scan";
            this.btnComWiFiAPscan.UseVisualStyleBackColor = true;
            this.btnComWiFiAPscan.Click += new System.EventHandler(this.btnComWiFiAPscan_Click);
            // 
            // txtAPscan
            // 
            this.txtAPscan.Location = new System.Drawing.Point(640, 50);
            this.txtAPscan.Multiline = true;
            this.txtAPscan.Name = "txtAPscan";
            this.txtAPscan.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAPscan.Size = new System.Drawing.Size(210, 160);
            this.txtAPscan.TabIndex = 17;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 220);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 20);
            this.label3.Text = "R1 serial";
            // 
            // txtWifiSnR1
            // 
            this.txtWifiSnR1.Location = new System.Drawing.Point(90, 220);
            this.txtWifiSnR1.Name = "txtWifiSnR1";
            this.txtWifiSnR1.Size = new System.Drawing.Size(120, 20);
            this.txtWifiSnR1.TabIndex = 18;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 250);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 20);
            this.label4.Text = "R2 serial";
            // 
            // txtWifiSnR2
            // 
            this.txtWifiSnR2.Location = new System.Drawing.Point(90, 250);
            this.txtWifiSnR2.Name = "txtWifiSnR2";
            this.txtWifiSnR2.Size = new System.Drawing.Size(120, 20);
            this.txtWifiSnR2.TabIndex = 19;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 280);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 20);
            this.label5.Text = "R3 serial";
            // 
            // txtWifiSnR3
            // 
            this.txtWifiSnR3.Location = new System.Drawing.Point(90, 280);
            this.txtWifiSnR3.Name = "txtWifiSnR3";
            this.txtWifiSnR3.Size = new System.Drawing.Size(120, 20);
            this.txtWifiSnR3.TabIndex = 20;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 310);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 20);
            this.label6.Text = "R4 serial";
            // 
            // txtWifiSnR4
            // 
            this.txtWifiSnR4.Location = new System.Drawing.Point(90, 310);
            this.txtWifiSnR4.Name = "txtWifiSnR4";
            this.txtWifiSnR4.Size = new System.Drawing.Size(120, 20);
            this.txtWifiSnR4.TabIndex = 21;
            // 
            // btnWifiSensorStart
            // 
            this.btnWifiSensorStart.Location = new System.Drawing.Point(10, 350);
            this.btnWifiSensorStart.Name = "btnWifiSensorStart";
            this.btnWifiSensorStart.Size = new System.Drawing.Size(110, 30);
            this.btnWifiSensorStart.TabIndex = 22;
            this.btnWifiSensorStart.Text = "WiFi DMS Start";
            this.btnWifiSensorStart.UseVisualStyleBackColor = true;
            this.btnWifiSensorStart.Click += new System.EventHandler(this.btnWifiDMStest_Click);
            // 
            // btnWifiStandby
            // 
            this.btnWifiStandby.Location = new System.Drawing.Point(10, 390);
            this.btnWifiStandby.Name = "btnWifiStandby";
            this.btnWifiStandby.Size = new System.Drawing.Size(110, 30);
            this.btnWifiStandby.TabIndex = 23;
            this.btnWifiStandby.Text = "Standby";
            this.btnWifiStandby.UseVisualStyleBackColor = true;
            // 
            // btnUsbConnect
            // 
            this.btnUsbConnect.Location = new System.Drawing.Point(10, 430);
            this.btnUsbConnect.Name = "btnUsbConnect";
            this.btnUsbConnect.Size = new System.Drawing.Size(110, 30);
            this.btnUsbConnect.TabIndex = 24;
            this.btnUsbConnect.Text = "USB Connect";
            this.btnUsbConnect.UseVisualStyleBackColor = true;
            // 
            // chkSaveData
            // 
            this.chkSaveData.AutoSize = true;
            this.chkSaveData.Location = new System.Drawing.Point(640, 230);
            this.chkSaveData.Name = "chkSaveData";
            this.chkSaveData.Size = new System.Drawing.Size(80, 17);
            this.chkSaveData.TabIndex = 25;
            this.chkSaveData.Text = "Save Data";
            this.chkSaveData.UseVisualStyleBackColor = true;
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(640, 260);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(70, 20);
            this.label42.Text = "Data File";
            this.label42.Click += new System.EventHandler(this.label42_Click);
            // 
            // txtSaveDataFile
            // 
            this.txtSaveDataFile.Location = new System.Drawing.Point(640, 285);
            this.txtSaveDataFile.Name = "txtSaveDataFile";
            this.txtSaveDataFile.Size = new System.Drawing.Size(210, 20);
            this.txtSaveDataFile.TabIndex = 26;
            // 
            // btnSaveDefaults
            // 
            this.btnSaveDefaults.Location = new System.Drawing.Point(640, 320);
            this.btnSaveDefaults.Name = "btnSaveDefaults";
            this.btnSaveDefaults.Size = new System.Drawing.Size(110, 30);
            this.btnSaveDefaults.TabIndex = 27;
            this.btnSaveDefaults.Text = "Save Defaults";
            this.btnSaveDefaults.UseVisualStyleBackColor = true;
            this.btnSaveDefaults.Click += new System.EventHandler(this.btnSaveDefaults_Click);
            // 
            // tblDisplay
            // 
            this.tblDisplay.Controls.Add(this.label7, 0, 0);
            this.tblDisplay.Controls.Add(this.label8, 1, 0);
            this.tblDisplay.Controls.Add(this.lblDisplay_tareN0, 2, 0);
            this.tblDisplay.Controls.Add(this.label9, 3, 0);
            this.tblDisplay.Controls.Add(this.label10, 4, 0);
            this.tblDisplay.Controls.Add(this.label11, 5, 0);
            this.tblDisplay.Controls.Add(this.label12, 6, 0);
            this.tblDisplay.Controls.Add(this.label13, 0, 1);
            this.tblDisplay.Controls.Add(this.lblDisplay_distnC1, 1, 1);
            this.tblDisplay.Controls.Add(this.lblDisplay_tareN1, 2, 1);
            this.tblDisplay.Controls.Add(this.lblDisplay_signal1, 3, 1);
            this.tblDisplay.Controls.Add(this.lblDisplay_snr1, 4, 1);
            this.tblDisplay.Controls.Add(this.lblDisplay_temp1, 5, 1);
            this.tblDisplay.Controls.Add(this.lblDisplay_angleX1, 6, 1);
            this.tblDisplay.Controls.Add(this.label14, 0, 2);
            this.tblDisplay.Controls.Add(this.lblDisplay_distnC2, 1, 2);
            this.tblDisplay.Controls.Add(this.lblDisplay_tareN2, 2, 2);
            this.tblDisplay.Controls.Add(this.lblDisplay_signal2, 3, 2);
            this.tblDisplay.Controls.Add(this.lblDisplay_snr2, 4, 2);
            this.tblDisplay.Controls.Add(this.lblDisplay_temp2, 5, 2);
            this.tblDisplay.Controls.Add(this.lblDisplay_angleX2, 6, 2);
            this.tblDisplay.Controls.Add(this.label15, 0, 3);
            this.tblDisplay.Controls.Add(this.lblDisplay_distnC3, 1, 3);
            this.tblDisplay.Controls.Add(this.lblDisplay_tareN3, 2, 3);
            this.tblDisplay.Controls.Add(this.lblDisplay_signal3, 3, 3);
            this.tblDisplay.Controls.Add(this.lblDisplay_snr3, 4, 3);
            this.tblDisplay.Controls.Add(this.lblDisplay_temp3, 5, 3);
            this.tblDisplay.Controls.Add(this.lblDisplay_angleX3, 6, 3);
            this.tblDisplay.Controls.Add(this.label16, 0, 4);
            this.tblDisplay.Controls.Add(this.lblDisplay_distnC4, 1, 4);
            this.tblDisplay.Controls.Add(this.lblDisplay_tareN4, 2, 4);
            this.tblDisplay.Controls.Add(this.lblDisplay_signal4, 3, 4);
            this.tblDisplay.Controls.Add(this.lblDisplay_snr4, 4, 4);
            this.tblDisplay.Controls.Add(this.lblDisplay_temp4, 5, 4);
            this.tblDisplay.Controls.Add(this.lblDisplay_angleX4, 6, 4);
            this.tblDisplay.ColumnCount = 7;
            this.tblDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28F));
            this.tblDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28F));
            this.tblDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28F));
            this.tblDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28F));
            this.tblDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28F));
            this.tblDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28F));
            this.tblDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28F));
            this.tblDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblDisplay.Location = new System.Drawing.Point(3, 3);
            this.tblDisplay.Name = "tblDisplay";
            this.tblDisplay.RowCount = 5;
            this.tblDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblDisplay.Size = new System.Drawing.Size(856, 568);
            this.tblDisplay.TabIndex = 28;
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label7.Name = "label7";
            this.label7.Text = "Row";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label8.Name = "label8";
            this.label8.Text = "Distance";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_tareN0
            // 
            this.lblDisplay_tareN0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_tareN0.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_tareN0.Name = "lblDisplay_tareN0";
            this.lblDisplay_tareN0.Text = "Tare (reset all)";
            this.lblDisplay_tareN0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label9.Name = "label9";
            this.label9.Text = "Signal";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            this.label10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label10.Name = "label10";
            this.label10.Text = "SNR";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label11.Name = "label11";
            this.label11.Text = "Temp";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label12.Name = "label12";
            this.label12.Text = "Angle";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label13
            // 
            this.label13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label13.Name = "label13";
            this.label13.Text = "R1";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_distnC1
            // 
            this.lblDisplay_distnC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_distnC1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_distnC1.Name = "lblDisplay_distnC1";
            this.lblDisplay_distnC1.Text = "-";
            this.lblDisplay_distnC1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_tareN1
            // 
            this.lblDisplay_tareN1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_tareN1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_tareN1.Name = "lblDisplay_tareN1";
            this.lblDisplay_tareN1.Text = "-";
            this.lblDisplay_tareN1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_signal1
            // 
            this.lblDisplay_signal1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_signal1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_signal1.Name = "lblDisplay_signal1";
            this.lblDisplay_signal1.Text = "-";
            this.lblDisplay_signal1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_snr1
            // 
            this.lblDisplay_snr1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_snr1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_snr1.Name = "lblDisplay_snr1";
            this.lblDisplay_snr1.Text = "-";
            this.lblDisplay_snr1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_temp1
            // 
            this.lblDisplay_temp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_temp1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_temp1.Name = "lblDisplay_temp1";
            this.lblDisplay_temp1.Text = "-";
            this.lblDisplay_temp1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_angleX1
            // 
            this.lblDisplay_angleX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_angleX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_angleX1.Name = "lblDisplay_angleX1";
            this.lblDisplay_angleX1.Text = "-";
            this.lblDisplay_angleX1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label14
            // 
            this.label14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label14.Name = "label14";
            this.label14.Text = "R2";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_distnC2
            // 
            this.lblDisplay_distnC2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_distnC2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_distnC2.Name = "lblDisplay_distnC2";
            this.lblDisplay_distnC2.Text = "-";
            this.lblDisplay_distnC2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_tareN2
            // 
            this.lblDisplay_tareN2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_tareN2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_tareN2.Name = "lblDisplay_tareN2";
            this.lblDisplay_tareN2.Text = "-";
            this.lblDisplay_tareN2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_signal2
            // 
            this.lblDisplay_signal2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_signal2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_signal2.Name = "lblDisplay_signal2";
            this.lblDisplay_signal2.Text = "-";
            this.lblDisplay_signal2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_snr2
            // 
            this.lblDisplay_snr2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_snr2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_snr2.Name = "lblDisplay_snr2";
            this.lblDisplay_snr2.Text = "-";
            this.lblDisplay_snr2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_temp2
            // 
            this.lblDisplay_temp2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_temp2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_temp2.Name = "lblDisplay_temp2";
            this.lblDisplay_temp2.Text = "-";
            this.lblDisplay_temp2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_angleX2
            // 
            this.lblDisplay_angleX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_angleX2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_angleX2.Name = "lblDisplay_angleX2";
            this.lblDisplay_angleX2.Text = "-";
            this.lblDisplay_angleX2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label15
            // 
            this.label15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label15.Name = "label15";
            this.label15.Text = "R3";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_distnC3
            // 
            this.lblDisplay_distnC3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_distnC3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_distnC3.Name = "lblDisplay_distnC3";
            this.lblDisplay_distnC3.Text = "-";
            this.lblDisplay_distnC3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_tareN3
            // 
            this.lblDisplay_tareN3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_tareN3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_tareN3.Name = "lblDisplay_tareN3";
            this.lblDisplay_tareN3.Text = "-";
            this.lblDisplay_tareN3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_signal3
            // 
            this.lblDisplay_signal3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_signal3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_signal3.Name = "lblDisplay_signal3";
            this.lblDisplay_signal3.Text = "-";
            this.lblDisplay_signal3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_snr3
            // 
            this.lblDisplay_snr3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_snr3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_snr3.Name = "lblDisplay_snr3";
            this.lblDisplay_snr3.Text = "-";
            this.lblDisplay_snr3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_temp3
            // 
            this.lblDisplay_temp3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_temp3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_temp3.Name = "lblDisplay_temp3";
            this.lblDisplay_temp3.Text = "-";
            this.lblDisplay_temp3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_angleX3
            // 
            this.lblDisplay_angleX3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_angleX3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_angleX3.Name = "lblDisplay_angleX3";
            this.lblDisplay_angleX3.Text = "-";
            this.lblDisplay_angleX3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label16
            // 
            this.label16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.label16.Name = "label16";
            this.label16.Text = "R4";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_distnC4
            // 
            this.lblDisplay_distnC4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_distnC4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_distnC4.Name = "lblDisplay_distnC4";
            this.lblDisplay_distnC4.Text = "-";
            this.lblDisplay_distnC4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_tareN4
            // 
            this.lblDisplay_tareN4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_tareN4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_tareN4.Name = "lblDisplay_tareN4";
            this.lblDisplay_tareN4.Text = "-";
            this.lblDisplay_tareN4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_signal4
            // 
            this.lblDisplay_signal4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_signal4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_signal4.Name = "lblDisplay_signal4";
            this.lblDisplay_signal4.Text = "-";
            this.lblDisplay_signal4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_snr4
            // 
            this.lblDisplay_snr4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_snr4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_snr4.Name = "lblDisplay_snr4";
            this.lblDisplay_snr4.Text = "-";
            this.lblDisplay_snr4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_temp4
            // 
            this.lblDisplay_temp4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_temp4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_temp4.Name = "lblDisplay_temp4";
            this.lblDisplay_temp4.Text = "-";
            this.lblDisplay_temp4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDisplay_angleX4
            // 
            this.lblDisplay_angleX4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDisplay_angleX4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblDisplay_angleX4.Name = "lblDisplay_angleX4";
            this.lblDisplay_angleX4.Text = "-";
            this.lblDisplay_angleX4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chtCMS
            // 
            chartArea1.Name = "ChartArea1";
            this.chtCMS.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chtCMS.Legends.Add(legend1);
            this.chtCMS.Location = new System.Drawing.Point(10, 10);
            this.chtCMS.Name = "chtCMS";
            this.chtCMS.Size = new System.Drawing.Size(700, 500);
            this.chtCMS.TabIndex = 29;
            this.chtCMS.Text = "chtCMS";
            // 
            // chkGraph_R1
            // 
            this.chkGraph_R1.AutoSize = true;
            this.chkGraph_R1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGraph_R1.Checked = true;
            this.chkGraph_R1.Location = new System.Drawing.Point(730, 20);
            this.chkGraph_R1.Name = "chkGraph_R1";
            this.chkGraph_R1.Size = new System.Drawing.Size(45, 17);
            this.chkGraph_R1.TabIndex = 30;
            this.chkGraph_R1.Text = "R1";
            this.chkGraph_R1.UseVisualStyleBackColor = true;
            // 
            // lblGraph_tareN1
            // 
            this.lblGraph_tareN1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGraph_tareN1.Location = new System.Drawing.Point(780, 18);
            this.lblGraph_tareN1.Name = "lblGraph_tareN1";
            this.lblGraph_tareN1.Size = new System.Drawing.Size(80, 20);
            this.lblGraph_tareN1.Text = "-";
            // 
            // chkGraph_R2
            // 
            this.chkGraph_R2.AutoSize = true;
            this.chkGraph_R2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGraph_R2.Checked = true;
            this.chkGraph_R2.Location = new System.Drawing.Point(730, 50);
            this.chkGraph_R2.Name = "chkGraph_R2";
            this.chkGraph_R2.Size = new System.Drawing.Size(45, 17);
            this.chkGraph_R2.TabIndex = 31;
            this.chkGraph_R2.Text = "R2";
            this.chkGraph_R2.UseVisualStyleBackColor = true;
            // 
            // lblGraph_tareN2
            // 
            this.lblGraph_tareN2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGraph_tareN2.Location = new System.Drawing.Point(780, 48);
            this.lblGraph_tareN2.Name = "lblGraph_tareN2";
            this.lblGraph_tareN2.Size = new System.Drawing.Size(80, 20);
            this.lblGraph_tareN2.Text = "-";
            // 
            // chkGraph_R3
            // 
            this.chkGraph_R3.AutoSize = true;
            this.chkGraph_R3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGraph_R3.Checked = true;
            this.chkGraph_R3.Location = new System.Drawing.Point(730, 80);
            this.chkGraph_R3.Name = "chkGraph_R3";
            this.chkGraph_R3.Size = new System.Drawing.Size(45, 17);
            this.chkGraph_R3.TabIndex = 32;
            this.chkGraph_R3.Text = "R3";
            this.chkGraph_R3.UseVisualStyleBackColor = true;
            // 
            // lblGraph_tareN3
            // 
            this.lblGraph_tareN3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGraph_tareN3.Location = new System.Drawing.Point(780, 78);
            this.lblGraph_tareN3.Name = "lblGraph_tareN3";
            this.lblGraph_tareN3.Size = new System.Drawing.Size(80, 20);
            this.lblGraph_tareN3.Text = "-";
            // 
            // chkGraph_R4
            // 
            this.chkGraph_R4.AutoSize = true;
            this.chkGraph_R4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGraph_R4.Checked = true;
            this.chkGraph_R4.Location = new System.Drawing.Point(730, 110);
            this.chkGraph_R4.Name = "chkGraph_R4";
            this.chkGraph_R4.Size = new System.Drawing.Size(45, 17);
            this.chkGraph_R4.TabIndex = 33;
            this.chkGraph_R4.Text = "R4";
            this.chkGraph_R4.UseVisualStyleBackColor = true;
            // 
            // lblGraph_tareN4
            // 
            this.lblGraph_tareN4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGraph_tareN4.Location = new System.Drawing.Point(780, 108);
            this.lblGraph_tareN4.Name = "lblGraph_tareN4";
            this.lblGraph_tareN4.Size = new System.Drawing.Size(80, 20);
            this.lblGraph_tareN4.Text = "-";
            // 
            // btnGraph_clear
            // 
            this.btnGraph_clear.Location = new System.Drawing.Point(730, 150);
            this.btnGraph_clear.Name = "btnGraph_clear";
            this.btnGraph_clear.Size = new System.Drawing.Size(110, 30);
            this.btnGraph_clear.TabIndex = 34;
            this.btnGraph_clear.Text = "Clear";
            this.btnGraph_clear.UseVisualStyleBackColor = true;
            this.btnGraph_clear.Click += new System.EventHandler(this.btnGraph_clear_Click);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(10, 10);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(90, 20);
            this.label17.Text = "Row";
            // 
            // cmbConfig_rowSelect
            // 
            this.cmbConfig_rowSelect.FormattingEnabled = true;
            this.cmbConfig_rowSelect.Location = new System.Drawing.Point(110, 10);
            this.cmbConfig_rowSelect.Name = "cmbConfig_rowSelect";
            this.cmbConfig_rowSelect.Size = new System.Drawing.Size(150, 21);
            this.cmbConfig_rowSelect.TabIndex = 35;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(10, 40);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(90, 20);
            this.label18.Text = "Cal Table";
            // 
            // cmbConfig_cals
            // 
            this.cmbConfig_cals.FormattingEnabled = true;
            this.cmbConfig_cals.Location = new System.Drawing.Point(110, 40);
            this.cmbConfig_cals.Name = "cmbConfig_cals";
            this.cmbConfig_cals.Size = new System.Drawing.Size(150, 21);
            this.cmbConfig_cals.TabIndex = 36;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(10, 70);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(90, 20);
            this.label19.Text = "Average";
            // 
            // cmbConfig_avg
            // 
            this.cmbConfig_avg.FormattingEnabled = true;
            this.cmbConfig_avg.Location = new System.Drawing.Point(110, 70);
            this.cmbConfig_avg.Name = "cmbConfig_avg";
            this.cmbConfig_avg.Size = new System.Drawing.Size(150, 21);
            this.cmbConfig_avg.TabIndex = 37;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(10, 100);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(90, 20);
            this.label20.Text = "UOM";
            // 
            // cmbConfig_uom
            // 
            this.cmbConfig_uom.FormattingEnabled = true;
            this.cmbConfig_uom.Location = new System.Drawing.Point(110, 100);
            this.cmbConfig_uom.Name = "cmbConfig_uom";
            this.cmbConfig_uom.Size = new System.Drawing.Size(150, 21);
            this.cmbConfig_uom.TabIndex = 38;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(10, 130);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(90, 20);
            this.label21.Text = "Gain";
            // 
            // txtConfig_gain
            // 
            this.txtConfig_gain.Location = new System.Drawing.Point(110, 130);
            this.txtConfig_gain.Name = "txtConfig_gain";
            this.txtConfig_gain.Size = new System.Drawing.Size(150, 20);
            this.txtConfig_gain.TabIndex = 39;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(10, 160);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(90, 20);
            this.label22.Text = "Set Temp";
            // 
            // txtConfig_setTemp
            // 
            this.txtConfig_setTemp.Location = new System.Drawing.Point(110, 160);
            this.txtConfig_setTemp.Name = "txtConfig_setTemp";
            this.txtConfig_setTemp.Size = new System.Drawing.Size(150, 20);
            this.txtConfig_setTemp.TabIndex = 40;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(10, 190);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(90, 20);
            this.label23.Text = "Distance";
            // 
            // lblConfig_distnC
            // 
            this.lblConfig_distnC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConfig_distnC.Location = new System.Drawing.Point(110, 190);
            this.lblConfig_distnC.Name = "lblConfig_distnC";
            this.lblConfig_distnC.Size = new System.Drawing.Size(150, 20);
            this.lblConfig_distnC.Text = "-";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(10, 220);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(90, 20);
            this.label24.Text = "Tare";
            // 
            // lblConfig_tareN
            // 
            this.lblConfig_tareN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConfig_tareN.Location = new System.Drawing.Point(110, 220);
            this.lblConfig_tareN.Name = "lblConfig_tareN";
            this.lblConfig_tareN.Size = new System.Drawing.Size(150, 20);
            this.lblConfig_tareN.Text = "-";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(10, 250);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(90, 20);
            this.label25.Text = "Signal";
            // 
            // lblConfig_signal
            // 
            this.lblConfig_signal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConfig_signal.Location = new System.Drawing.Point(110, 250);
            this.lblConfig_signal.Name = "lblConfig_signal";
            this.lblConfig_signal.Size = new System.Drawing.Size(150, 20);
            this.lblConfig_signal.Text = "-";
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(10, 280);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(90, 20);
            this.label26.Text = "SNR";
            // 
            // lblConfig_snr
            // 
            this.lblConfig_snr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConfig_snr.Location = new System.Drawing.Point(110, 280);
            this.lblConfig_snr.Name = "lblConfig_snr";
            this.lblConfig_snr.Size = new System.Drawing.Size(150, 20);
            this.lblConfig_snr.Text = "-";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(10, 310);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(90, 20);
            this.label27.Text = "Temp";
            // 
            // lblConfig_temp
            // 
            this.lblConfig_temp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConfig_temp.Location = new System.Drawing.Point(110, 310);
            this.lblConfig_temp.Name = "lblConfig_temp";
            this.lblConfig_temp.Size = new System.Drawing.Size(150, 20);
            this.lblConfig_temp.Text = "-";
            // 
            // chkConfigFilterDataToFile
            // 
            this.chkConfigFilterDataToFile.AutoSize = true;
            this.chkConfigFilterDataToFile.Location = new System.Drawing.Point(10, 350);
            this.chkConfigFilterDataToFile.Name = "chkConfigFilterDataToFile";
            this.chkConfigFilterDataToFile.Size = new System.Drawing.Size(150, 17);
            this.chkConfigFilterDataToFile.TabIndex = 41;
            this.chkConfigFilterDataToFile.Text = "Filter Data To File";
            this.chkConfigFilterDataToFile.UseVisualStyleBackColor = true;
            // 
            // btnConfig_deskTopMode
            // 
            this.btnConfig_deskTopMode.Location = new System.Drawing.Point(10, 380);
            this.btnConfig_deskTopMode.Name = "btnConfig_deskTopMode";
            this.btnConfig_deskTopMode.Size = new System.Drawing.Size(110, 30);
            this.btnConfig_deskTopMode.TabIndex = 42;
            this.btnConfig_deskTopMode.Text = "Desktop Mode";
            this.btnConfig_deskTopMode.UseVisualStyleBackColor = true;
            this.btnConfig_deskTopMode.Click += new System.EventHandler(this.btnConfig_deskTopMode_Click);
            // 
            // chtConfig
            // 
            chartArea2.Name = "ChartArea1";
            this.chtConfig.ChartAreas.Add(chartArea2);
            legend2.Name = "Legend1";
            this.chtConfig.Legends.Add(legend2);
            this.chtConfig.Location = new System.Drawing.Point(280, 10);
            this.chtConfig.Name = "chtConfig";
            this.chtConfig.Size = new System.Drawing.Size(570, 450);
            this.chtConfig.TabIndex = 43;
            this.chtConfig.Text = "chtConfig";
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(10, 10);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(90, 20);
            this.label28.Text = "DMS port";
            // 
            // cmbFcal_com
            // 
            this.cmbFcal_com.FormattingEnabled = true;
            this.cmbFcal_com.Location = new System.Drawing.Point(110, 10);
            this.cmbFcal_com.Name = "cmbFcal_com";
            this.cmbFcal_com.Size = new System.Drawing.Size(150, 21);
            this.cmbFcal_com.TabIndex = 44;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(10, 40);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(90, 20);
            this.label29.Text = "Stage port";
            // 
            // cmbFcal_stage
            // 
            this.cmbFcal_stage.FormattingEnabled = true;
            this.cmbFcal_stage.Location = new System.Drawing.Point(110, 40);
            this.cmbFcal_stage.Name = "cmbFcal_stage";
            this.cmbFcal_stage.Size = new System.Drawing.Size(150, 21);
            this.cmbFcal_stage.TabIndex = 45;
            // 
            // btnFcalConnect
            // 
            this.btnFcalConnect.Location = new System.Drawing.Point(10, 70);
            this.btnFcalConnect.Name = "btnFcalConnect";
            this.btnFcalConnect.Size = new System.Drawing.Size(110, 30);
            this.btnFcalConnect.TabIndex = 46;
            this.btnFcalConnect.Text = "F-Cal Connect";
            this.btnFcalConnect.UseVisualStyleBackColor = true;
            this.btnFcalConnect.Click += new System.EventHandler(this.btnFcalConnect_Click);
            // 
            // btnFcal_test
            // 
            this.btnFcal_test.Location = new System.Drawing.Point(130, 70);
            this.btnFcal_test.Name = "btnFcal_test";
            this.btnFcal_test.Size = new System.Drawing.Size(110, 30);
            this.btnFcal_test.TabIndex = 47;
            this.btnFcal_test.Text = "Test";
            this.btnFcal_test.UseVisualStyleBackColor = true;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(10, 110);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(90, 20);
            this.label30.Text = "Cal Table";
            // 
            // cmbFcal_cals
            // 
            this.cmbFcal_cals.FormattingEnabled = true;
            this.cmbFcal_cals.Location = new System.Drawing.Point(110, 110);
            this.cmbFcal_cals.Name = "cmbFcal_cals";
            this.cmbFcal_cals.Size = new System.Drawing.Size(150, 21);
            this.cmbFcal_cals.TabIndex = 48;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(10, 140);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(90, 20);
            this.label31.Text = "Average";
            // 
            // cmbFcal_avg
            // 
            this.cmbFcal_avg.FormattingEnabled = true;
            this.cmbFcal_avg.Location = new System.Drawing.Point(110, 140);
            this.cmbFcal_avg.Name = "cmbFcal_avg";
            this.cmbFcal_avg.Size = new System.Drawing.Size(150, 21);
            this.cmbFcal_avg.TabIndex = 49;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(10, 170);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(90, 20);
            this.label32.Text = "UOM";
            // 
            // cmbFcal_uom
            // 
            this.cmbFcal_uom.FormattingEnabled = true;
            this.cmbFcal_uom.Location = new System.Drawing.Point(110, 170);
            this.cmbFcal_uom.Name = "cmbFcal_uom";
            this.cmbFcal_uom.Size = new System.Drawing.Size(150, 21);
            this.cmbFcal_uom.TabIndex = 50;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(10, 200);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(90, 20);
            this.label33.Text = "Gain";
            // 
            // txtFcal_gain
            // 
            this.txtFcal_gain.Location = new System.Drawing.Point(110, 200);
            this.txtFcal_gain.Name = "txtFcal_gain";
            this.txtFcal_gain.Size = new System.Drawing.Size(150, 20);
            this.txtFcal_gain.TabIndex = 51;
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(10, 230);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(90, 20);
            this.label34.Text = "Set Temp";
            // 
            // txtFcal_setTemp
            // 
            this.txtFcal_setTemp.Location = new System.Drawing.Point(110, 230);
            this.txtFcal_setTemp.Name = "txtFcal_setTemp";
            this.txtFcal_setTemp.Size = new System.Drawing.Size(150, 20);
            this.txtFcal_setTemp.TabIndex = 52;
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(10, 260);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(90, 20);
            this.label35.Text = "Distance";
            // 
            // lblFcal_distnC
            // 
            this.lblFcal_distnC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFcal_distnC.Location = new System.Drawing.Point(110, 260);
            this.lblFcal_distnC.Name = "lblFcal_distnC";
            this.lblFcal_distnC.Size = new System.Drawing.Size(150, 20);
            this.lblFcal_distnC.Text = "-";
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(10, 288);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(90, 20);
            this.label36.Text = "Signal";
            // 
            // lblFcal_signal
            // 
            this.lblFcal_signal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFcal_signal.Location = new System.Drawing.Point(110, 288);
            this.lblFcal_signal.Name = "lblFcal_signal";
            this.lblFcal_signal.Size = new System.Drawing.Size(150, 20);
            this.lblFcal_signal.Text = "-";
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(10, 316);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(90, 20);
            this.label37.Text = "SNR";
            // 
            // lblFcal_snr
            // 
            this.lblFcal_snr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFcal_snr.Location = new System.Drawing.Point(110, 316);
            this.lblFcal_snr.Name = "lblFcal_snr";
            this.lblFcal_snr.Size = new System.Drawing.Size(150, 20);
            this.lblFcal_snr.Text = "-";
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(10, 344);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(90, 20);
            this.label38.Text = "Temp";
            // 
            // lblFcal_temp
            // 
            this.lblFcal_temp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFcal_temp.Location = new System.Drawing.Point(110, 344);
            this.lblFcal_temp.Name = "lblFcal_temp";
            this.lblFcal_temp.Size = new System.Drawing.Size(150, 20);
            this.lblFcal_temp.Text = "-";
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(10, 372);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(90, 20);
            this.label39.Text = "Range";
            // 
            // txtFcal_Range
            // 
            this.txtFcal_Range.Location = new System.Drawing.Point(110, 372);
            this.txtFcal_Range.Name = "txtFcal_Range";
            this.txtFcal_Range.Size = new System.Drawing.Size(150, 20);
            this.txtFcal_Range.TabIndex = 53;
            this.txtFcal_Range.Text = "10";
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(10, 400);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(90, 20);
            this.label40.Text = "Points";
            // 
            // txtFcal_Pnts
            // 
            this.txtFcal_Pnts.Location = new System.Drawing.Point(110, 400);
            this.txtFcal_Pnts.Name = "txtFcal_Pnts";
            this.txtFcal_Pnts.Size = new System.Drawing.Size(150, 20);
            this.txtFcal_Pnts.TabIndex = 54;
            this.txtFcal_Pnts.Text = "11";
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(10, 428);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(90, 20);
            this.label41.Text = "Delay (s)";
            // 
            // txtFcal_delay
            // 
            this.txtFcal_delay.Location = new System.Drawing.Point(110, 428);
            this.txtFcal_delay.Name = "txtFcal_delay";
            this.txtFcal_delay.Size = new System.Drawing.Size(150, 20);
            this.txtFcal_delay.TabIndex = 55;
            this.txtFcal_delay.Text = "0.5";
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(10, 456);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(90, 20);
            this.label43.Text = "Description";
            // 
            // txtFcal_Descr
            // 
            this.txtFcal_Descr.Location = new System.Drawing.Point(110, 456);
            this.txtFcal_Descr.Name = "txtFcal_Descr";
            this.txtFcal_Descr.Size = new System.Drawing.Size(150, 20);
            this.txtFcal_Descr.TabIndex = 56;
            // 
            // btnFcal_DA
            // 
            this.btnFcal_DA.Location = new System.Drawing.Point(110, 486);
            this.btnFcal_DA.Name = "btnFcal_DA";
            this.btnFcal_DA.Size = new System.Drawing.Size(70, 25);
            this.btnFcal_DA.TabIndex = 57;
            this.btnFcal_DA.Text = "DA";
            this.btnFcal_DA.UseVisualStyleBackColor = true;
            this.btnFcal_DA.Click += new System.EventHandler(this.btnFcal_DA_Click);
            // 
            // btnFcal_TW
            // 
            this.btnFcal_TW.Location = new System.Drawing.Point(190, 486);
            this.btnFcal_TW.Name = "btnFcal_TW";
            this.btnFcal_TW.Size = new System.Drawing.Size(70, 25);
            this.btnFcal_TW.TabIndex = 58;
            this.btnFcal_TW.Text = "TW";
            this.btnFcal_TW.UseVisualStyleBackColor = true;
            this.btnFcal_TW.Click += new System.EventHandler(this.btnFcal_TW_Click);
            // 
            // txtFcal_status
            // 
            this.txtFcal_status.Location = new System.Drawing.Point(10, 521);
            this.txtFcal_status.Name = "txtFcal_status";
            this.txtFcal_status.Size = new System.Drawing.Size(250, 20);
            this.txtFcal_status.TabIndex = 59;
            // 
            // txtFcal_sigSave
            // 
            this.txtFcal_sigSave.Location = new System.Drawing.Point(10, 551);
            this.txtFcal_sigSave.Name = "txtFcal_sigSave";
            this.txtFcal_sigSave.Size = new System.Drawing.Size(250, 20);
            this.txtFcal_sigSave.TabIndex = 60;
            // 
            // chtFCal
            // 
            chartArea3.Name = "ChartArea1";
            this.chtFCal.ChartAreas.Add(chartArea3);
            legend3.Name = "Legend1";
            this.chtFCal.Legends.Add(legend3);
            this.chtFCal.Location = new System.Drawing.Point(280, 10);
            this.chtFCal.Name = "chtFCal";
            this.chtFCal.Size = new System.Drawing.Size(570, 330);
            this.chtFCal.TabIndex = 61;
            this.chtFCal.Text = "chtFCal";
            // 
            // txtFcal_err
            // 
            this.txtFcal_err.Location = new System.Drawing.Point(280, 350);
            this.txtFcal_err.Multiline = true;
            this.txtFcal_err.Name = "txtFcal_err";
            this.txtFcal_err.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFcal_err.Size = new System.Drawing.Size(570, 210);
            this.txtFcal_err.TabIndex = 62;
            // 
            // frmDMS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.tabcMain);
            this.Controls.Add(this.tblMain);
            this.Controls.Add(this.lblStatus2);
            this.Controls.Add(this.lblStatus);
            this.Name = "frmDMS";
            this.Text = "WiFi DMS";
            this.tblMain.ResumeLayout(false);
            this.tabcMain.ResumeLayout(false);
            this.tabWiFi.ResumeLayout(false);
            this.tabDisplay.ResumeLayout(false);
            this.tabGraph.ResumeLayout(false);
            this.tabConfig.ResumeLayout(false);
            this.tabF_Cal.ResumeLayout(false);
            this.tblDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chtCMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtFCal)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblMain;
        private System.Windows.Forms.Button btnMain_Connect;
        private System.Windows.Forms.Button btnMain_Display;
        private System.Windows.Forms.Button btnMain_Graph;
        private System.Windows.Forms.Button btnMain_Admin;
        private System.Windows.Forms.Button btnMain_Exit;
        private System.Windows.Forms.TabControl tabcMain;
        private System.Windows.Forms.Label lblStatus2;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.TabPage tabWiFi;
        private System.Windows.Forms.TabPage tabDisplay;
        private System.Windows.Forms.TabPage tabGraph;
        private System.Windows.Forms.TabPage tabConfig;
        private System.Windows.Forms.TabPage tabF_Cal;
        private System.Windows.Forms.Button btnWiFiStart;
        private System.Windows.Forms.ListBox lsbAvail_IP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTxIP;
        private System.Windows.Forms.Button btnTxIP;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBroadcast;
        private System.Windows.Forms.Button btnFcConnect;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnFcTerm0;
        private System.Windows.Forms.TextBox txtFcTerm;
        private System.Windows.Forms.Button btnComWiFiAPscan;
        private System.Windows.Forms.TextBox txtAPscan;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtWifiSnR1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtWifiSnR2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtWifiSnR3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtWifiSnR4;
        private System.Windows.Forms.Button btnWifiSensorStart;
        private System.Windows.Forms.Button btnWifiStandby;
        private System.Windows.Forms.Button btnUsbConnect;
        private System.Windows.Forms.CheckBox chkSaveData;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox txtSaveDataFile;
        private System.Windows.Forms.Button btnSaveDefaults;
        private System.Windows.Forms.TableLayoutPanel tblDisplay;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblDisplay_tareN0;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblDisplay_distnC1;
        private System.Windows.Forms.Label lblDisplay_tareN1;
        private System.Windows.Forms.Label lblDisplay_signal1;
        private System.Windows.Forms.Label lblDisplay_snr1;
        private System.Windows.Forms.Label lblDisplay_temp1;
        private System.Windows.Forms.Label lblDisplay_angleX1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblDisplay_distnC2;
        private System.Windows.Forms.Label lblDisplay_tareN2;
        private System.Windows.Forms.Label lblDisplay_signal2;
        private System.Windows.Forms.Label lblDisplay_snr2;
        private System.Windows.Forms.Label lblDisplay_temp2;
        private System.Windows.Forms.Label lblDisplay_angleX2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblDisplay_distnC3;
        private System.Windows.Forms.Label lblDisplay_tareN3;
        private System.Windows.Forms.Label lblDisplay_signal3;
        private System.Windows.Forms.Label lblDisplay_snr3;
        private System.Windows.Forms.Label lblDisplay_temp3;
        private System.Windows.Forms.Label lblDisplay_angleX3;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblDisplay_distnC4;
        private System.Windows.Forms.Label lblDisplay_tareN4;
        private System.Windows.Forms.Label lblDisplay_signal4;
        private System.Windows.Forms.Label lblDisplay_snr4;
        private System.Windows.Forms.Label lblDisplay_temp4;
        private System.Windows.Forms.Label lblDisplay_angleX4;
        private System.Windows.Forms.DataVisualization.Charting.Chart chtCMS;
        private System.Windows.Forms.CheckBox chkGraph_R1;
        private System.Windows.Forms.Label lblGraph_tareN1;
        private System.Windows.Forms.CheckBox chkGraph_R2;
        private System.Windows.Forms.Label lblGraph_tareN2;
        private System.Windows.Forms.CheckBox chkGraph_R3;
        private System.Windows.Forms.Label lblGraph_tareN3;
        private System.Windows.Forms.CheckBox chkGraph_R4;
        private System.Windows.Forms.Label lblGraph_tareN4;
        private System.Windows.Forms.Button btnGraph_clear;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cmbConfig_rowSelect;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmbConfig_cals;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cmbConfig_avg;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cmbConfig_uom;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtConfig_gain;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtConfig_setTemp;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label lblConfig_distnC;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblConfig_tareN;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lblConfig_signal;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label lblConfig_snr;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label lblConfig_temp;
        private System.Windows.Forms.CheckBox chkConfigFilterDataToFile;
        private System.Windows.Forms.Button btnConfig_deskTopMode;
        private System.Windows.Forms.DataVisualization.Charting.Chart chtConfig;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ComboBox cmbFcal_com;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox cmbFcal_stage;
        private System.Windows.Forms.Button btnFcalConnect;
        private System.Windows.Forms.Button btnFcal_test;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.ComboBox cmbFcal_cals;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cmbFcal_avg;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ComboBox cmbFcal_uom;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtFcal_gain;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox txtFcal_setTemp;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label lblFcal_distnC;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label lblFcal_signal;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label lblFcal_snr;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label lblFcal_temp;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox txtFcal_Range;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox txtFcal_Pnts;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TextBox txtFcal_delay;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox txtFcal_Descr;
        private System.Windows.Forms.Button btnFcal_DA;
        private System.Windows.Forms.Button btnFcal_TW;
        private System.Windows.Forms.TextBox txtFcal_status;
        private System.Windows.Forms.TextBox txtFcal_sigSave;
        private System.Windows.Forms.DataVisualization.Charting.Chart chtFCal;
        private System.Windows.Forms.TextBox txtFcal_err;
    }
}
