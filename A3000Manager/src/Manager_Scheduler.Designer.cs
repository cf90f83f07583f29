namespace A3000.Manager
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	
	public partial class Manager : Form, IA3000Host
	{
	    void cobSchedulerEmAction_SelectedIndexChanged(object sender, System.EventArgs e)
	    {
	    	if(cobSchedulerEmAction.SelectedIndex > 0) {
		    	cobSchedulerEccAction.SelectedIndex = 0;
	    	}
	    	pSchedulerOpMode.Visible = cobSchedulerEmAction.SelectedIndex == 1;
	    	pSchedulerOpCondition.Visible = cobSchedulerEmAction.SelectedIndex == 2;
	    	tlpSchedulerCheckTime.Visible = cobSchedulerEmAction.SelectedIndex > 3;
	    }
	
	    void cobSchedulerEccFolderAction_SelectedIndexChanged(object sender, System.EventArgs e)
	    {
	    	if(cobSchedulerEccAction.SelectedIndex > 0 ) {
		    	if(tbSchedulerEccIp.Text == string.Empty) {
		    		cobSchedulerEccAction.SelectedIndex = cobSchedulerEccAction.SelectedIndex > 1 ? cobSchedulerEccAction.SelectedIndex : 0;
		    	} else {
		    		cobSchedulerEccAction.SelectedIndex = cobSchedulerEccAction.SelectedIndex < 2 ? cobSchedulerEccAction.SelectedIndex : 0;
		    	}
	    	}
	    	if(cobSchedulerEccAction.SelectedIndex > 0) {
		    	cobSchedulerEmAction.SelectedIndex = 0;
	    	}
	    }
	
	    void cobSchedulerInterval_SelectedIndexChanged(object sender, System.EventArgs e)
	    {
	    	pSchedulerIntervalDay.Visible = cobSchedulerInterval.SelectedIndex == 1 || cobSchedulerInterval.SelectedIndex == 2;
	    }
	
	    void timerScheduler_Tick(object sender, System.EventArgs e)
	    {
	    	DataTable ScheduleTable = ControlCenterSet.Tables["Scheduler"];
	    	ScheduleTable.AcceptChanges();
	    	DataRowCollection rows = ScheduleTable.Rows;

				if (rows.Count > 0)
				{
					foreach (DataRow row in rows)
					{
					if ((DateTime)row["Date"] < DateTime.Now)
					{
						if ((bool)row["Active"])
						{
							if (((DateTime)row["Date"]).Add(TimeSpan.FromMinutes(1)) > DateTime.Now)
							{
								Hub hub = null;
								Node node = null;
	
								if (row["EMGroup"].ToString() != string.Empty)
								{
									if(Network.SortByECC) {
										hub = Network.GetECC(row["ECCAddress"].ToString());
										if(hub == null) {
											hub = Network.GetIsle("CAN Bus");
										}
									} else {
										hub = Network.GetFolder(row["ECCName"].ToString());
									}
								}
								else
								{
									node = Network.GetNode(row["EMSerial"].ToString());
								}
	
								switch ((int)row["EMAction"])
								{
									case 0: // Thermal Disinfection

										switch ((int)row["IsleAction"])
										{
											case 1: // local
												if (hub != null && Network.SortByECC)
												{
													hub.TD.Start();
													LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Thermal Disinfection", "Scheduler Start: " + hub.Name + " " + hub.Address);
												}
												break;
											case 2: // netwide
												if (hub != null && !Network.SortByECC)
												{
													hub.TD.Start();
													LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Thermal Disinfection", "Scheduler Start: NETWIDE " + hub.Name);
												}
												break;
											case 3:// global

												if (!Network.SortByECC)
												{
													TdThread.StartNetWideTD();
													LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Thermal Disinfection", "Scheduler Start: GLOBAL");
												}
												break;
										}
										break;
	
									case 1: // Operation Mode

										if ((int)row["OpMode"] > 0)
										{
											int modeIndex = (int)row["OpMode"] - 1;

											if (hub != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Set Operation Mode " + hub.Name);
												foreach (Node n in Network.GetNodeList(hub, (row["EMGroup"].ToString() == "*" ? -1 : Convert.ToInt32(row["EMGroup"].ToString())), 0, false, false, IsOnline:false))
												{
													n.SetOperationMode(EditModes[modeIndex]);
												}
											}
											else if (node != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Set Operation Mode " + node.Name);
												node.SetOperationMode(EditModes[modeIndex]);
											}
										}
										break;
	
									case 2: // Operating Condition

										if ((int)row["OpCondition"] > 0)
										{
											int zone = (int)row["OpCondition"] - 1;

											if (hub != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Set Operating Condition " + hub.Name);
												if(Network.SortByECC) {
													Command IA3000Cmd = zone == 0 ? Command.OCMinus : Command.OCPlus;
													hub.Handler.SendGroup(((Hub)hub).Address, row["EMGroup"].ToString() == "*" ? 0 : Convert.ToInt32(row["EMGroup"].ToString()), true, new byte[] { (byte)IA3000Cmd });
												} else {
													
													foreach (Node n in Network.GetNodeList(hub, row["EMGroup"].ToString() == "*" ? -1 : Convert.ToInt32(row["EMGroup"].ToString()), 0, false, false, IsOnline:false))
													{
														n.SetZone(zone);
													}
												}
											}
											else if (node != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Set Operating Condition " + node.Name);
												if (LockChanged) break;
												node.SetZone(zone);
											}
										}                                
										break;
									case 3: // Hygiene flushing

										if (hub != null)
										{
											LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Hygiene Flushing " + hub.Name);
											if(Network.SortByECC) {
													hub.Handler.SendGroup(((Hub)hub).Address, row["EMGroup"].ToString() == "*" ? 0 : Convert.ToInt32(row["EMGroup"].ToString()), true, new byte[] { (byte)Command.StartHygFlush });
											} else {
												foreach (Node n in Network.GetNodeList(hub, row["EMGroup"].ToString() == "*" ? -1 : Convert.ToInt32(row["EMGroup"].ToString()), 0, false, false, IsOnline:false))
												{
													n.StartHygFlush();
												}
											}
										}
										else if (node != null)
										{
											LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Hygiene Flushing " + node.Name);
											node.StartHygFlush();
										}
										break;
	
									case 4: // Cleaning Check

										if ((int)row["CheckTime"] >= 0)
										{
											if (hub != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Cleaning Check " + hub.Name);
												foreach (Node n in Network.GetNodeList(hub, row["EMGroup"].ToString() == "*" ? -1 : Convert.ToInt32(row["EMGroup"].ToString()), 0, false, false, IsOnline:false))
												{
													if (n.Statistic.LastCleaning.Add(TimeSpan.FromMinutes((int)row["CheckTime"])) < DateTime.Now)
													{
														n.LiveWarning((byte)Warning.MissingHygieneFlushing);
													}
												}
											}
											else if (node != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "Cleaning Check " + node.Name);
												if (node.Statistic.LastCleaning.Add(TimeSpan.FromMinutes((int)row["CheckTime"])) < DateTime.Now)
												{
													node.LiveWarning((byte)Warning.MissingHygieneFlushing);
												}
											}
										}
										break;
	
									case 5: // TD Check

										if ((int)row["CheckTime"] >= 0)
										{
											if (hub != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "TD Check " + hub.Name);
												foreach (Node n in Network.GetNodeList(hub, row["EMGroup"].ToString() == "*" ? -1 : Convert.ToInt32(row["EMGroup"].ToString()), 0, false, false, IsOnline:false))
												{
													if ((!n.Statistic.LastTdSuccess) || (n.Statistic.LastTdHours > (int)row["CheckTime"] / 60))
													{
														n.LiveWarning((byte)Warning.MissingDisinfection);
													}
												}
											}
											else if (node != null)
											{
												LogEvent.Add(CurrentVersion, Application.ProductName ,"MNr" ,"Scheduler", "TD Check " + node.Name);
												if ((!node.Statistic.LastTdSuccess) || (node.Statistic.LastTdHours > (int)row["CheckTime"] / 60))
												{
													node.LiveWarning((byte)Warning.MissingDisinfection);
												}
											}
										}
										break;
								}
							}
						}

						bool[] weekDays = new bool[7];

						switch ((int)row["DaysOfWeek"])
						{
							case 0:// Mo - So
								MondayToSunday.CopyTo(weekDays, 0);
								break;
							case 1:// Mo - Sa
								MondayToSaturday.CopyTo(weekDays, 0);
								break;
							case 2:// Mo - Fr
								MondayToFriday.CopyTo(weekDays, 0);
								break;
							case 3:// Sa - So
								SaturdayAndSunday.CopyTo(weekDays, 0);
								break;
						}

						switch ((int)row["Interval"])
						{
							case 0:
								row["Active"] = false;
								break;
							case 1:
								do
								{
									row["Date"] = ((DateTime)row["Date"]).Add(TimeSpan.FromHours(1));
								} while ((DateTime)row["Date"] < DateTime.Now || !weekDays[(int)((DateTime)row["Date"]).DayOfWeek]);
								break;
							case 2:
								do
								{
									row["Date"] = ((DateTime)row["Date"]).Add(TimeSpan.FromDays(1));
								} while ((DateTime)row["Date"] < DateTime.Now || !weekDays[(int)((DateTime)row["Date"]).DayOfWeek]);
								break;
							case 3:
								do
								{
									row["Date"] = ((DateTime)row["Date"]).Add(TimeSpan.FromDays(7));
								} while ((DateTime)row["Date"] < DateTime.Now);
								break;
							default:
								row["Active"] = false;
								break;
						}
					}
				}

				
			}
					ScheduleTable.AcceptChanges();
	    }
	
	    void bnSchedulerDeleteItem_EnabledChanged(object sender, System.EventArgs e)
	    {
	    	bnScheduler.Focus();
	    	bntsbSchedulerStart.Enabled = pSchedulerRun.Visible || bnSchedulerDeleteItem.Enabled; 
	    	bntsbSchedulerCopy.Enabled = pScheduler.Enabled = bnSchedulerDeleteItem.Enabled;
	    }
	
	    void dtpSchedulerDate_ValueChanged(object sender, System.EventArgs e)
	    {
	    	dtpSchedulerDate.Value = dtpSchedulerDate.Value.Subtract(TimeSpan.FromSeconds(dtpSchedulerDate.Value.Second));
	    }
	    
	    #region LogicControl-TabPage
	    
	    
	    void tbLogicCtrl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
	    {
	    	e.Effect = DragDropEffects.Copy;
	    }
	
	    void tbLogicCtrlSource_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
	    {
	    		if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
	    		{
	    			TreeNode treeNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
	    
	    			if (treeNode.Parent == null || treeNode.Parent.Parent == null || treeNode.Parent.Parent.Parent == null) return;
	    			if (treeNode.Name[0] != 'N') return;
	    
	    			Node node = Network.GetNode(treeNode.Name.Substring(2));
	    			if (node == null) return;
	    
	    			tbLogicCtrlSourceEccName.Text = node.ECC.Name;
	    			tbLogicCtrlSourceEccIp.Text = node.ECC.IP.Address.ToString();
	    			tbLogicCtrlSourceEmName.Text = node.Name;
	    			tbLogicCtrlSourceEmSerial.Text = node.Serial;
	    
	    			bntsbLogicCopy.Enabled = pLogicCtrl.Enabled;
	    		}
	    }
	
	    void tbLogicCtrlTarget_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
	    {
	    		if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
	    		{
	    			TreeNode treeNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
	    
	    			if (treeNode.Parent == null || treeNode.Parent.Parent == null || treeNode.Parent.Parent.Parent == null) return;
	    			if (treeNode.Name[0] != 'N') return;
	    
	    			Node node = Network.GetNode(treeNode.Name.Substring(2));
	    			if (node == null) return;
	    
	    			tbLogicCtrlTargetEccName.Text = node.ECC.Name;
	    			tbLogicCtrlTargetEccIp.Text = node.ECC.IP.Address.ToString();
	    			tbLogicCtrlTargetEmName.Text = node.Name;
	    			tbLogicCtrlTargetEmSerial.Text = node.Serial;
	    
	    			bntsbLogicCopy.Enabled = pLogicCtrl.Enabled;
	    		}
	    }
	
	    void bntsbLogicAccept_Click(object sender, System.EventArgs e)
	    {
	    	bnLogic.Focus();
	    	bnLogic.BindingSource.EndEdit();
	    	ControlCenterSet.Tables["Logic"].AcceptChanges();
	    }
	
	    void bntsbLogicReject_Click(object sender, System.EventArgs e)
	    {
	    	bnLogic.Focus();
	    	bnLogic.BindingSource.EndEdit();
	    	ControlCenterSet.Tables["Logic"].RejectChanges();
	    }
	
	    void bntsbLogicCopy_Click(object sender, System.EventArgs e)
	    {
	    	bnLogic.Focus();
	    	bnLogic.BindingSource.EndEdit();
	    	DataTable LogicTable = ControlCenterSet.Tables["Logic"];
	    
	    	DataRow NewRow = LogicTable.NewRow();
	    
	    	NewRow["Action"] = 0;
	    	NewRow["Mode"] = 0;
	    	NewRow["Counter1"] = 0;
	    	NewRow["Counter2"] = 0;
	    	NewRow["TargetActuator"] = 0;
	    	NewRow["RemCredit"] = false;
	    
	    	NewRow["ECCAddressSource"] = tbLogicCtrlSourceEccIp.Text;
	    	NewRow["ECCNameSource"] = tbLogicCtrlSourceEccName.Text;
	    	NewRow["EMSerialSource"] = tbLogicCtrlSourceEmSerial.Text;
	    	NewRow["EMNameSource"] = tbLogicCtrlSourceEmName.Text;
	    	NewRow["Source"] = cobLogicCtrlSource.SelectedIndex;
	    
	    	NewRow["ECCAddressTarget"] = tbLogicCtrlTargetEccIp.Text;
	    	NewRow["ECCNameTarget"] = tbLogicCtrlTargetEccName.Text;
	    	NewRow["EMSerialTarget"] = tbLogicCtrlTargetEmSerial.Text;
	    	NewRow["EMNameTarget"] = tbLogicCtrlTargetEmName.Text;
	    	NewRow["Trigger"] = cobLogicCtrlTargetTrigger.SelectedIndex;
			
	    	NewRow["Pulse"] = chbLogicCtrlTargetSensorPulse.Checked;
	    	NewRow["Action"] = cbLogicCtrlAction.SelectedIndex;
	    	if (cbLogicCtrlAction.SelectedIndex == 3)
	    	{
	    		switch (cobLogicCtrlCond.SelectedIndex)
	    		{
	    			case 1:
	    				NewRow["Mode"] = 1;
	    				NewRow["Counter1"] = nudLogicCtrlCounter1.Value;
	    				NewRow["Counter2"] = nudLogicCtrlCounter2.Value;
	    				NewRow["TargetActuator"] = cobLogicCtrlTargetActor.SelectedIndex;
	    				NewRow["RemCredit"] = chbRemainderTime.Checked;
	    				break;
	    			case 2:
	    				NewRow["Mode"] = 2;
	    				NewRow["Counter1"] = nudLogicCtrlCounter1.Value;
	    				NewRow["Counter2"] = 0;
	    				NewRow["TargetActuator"] = cobLogicCtrlTargetActor.SelectedIndex;
	    				NewRow["RemCredit"] = chbRemainderTime.Checked;
	    				break;
	    			case 3:
	    				NewRow["Mode"] = 3;
	    				NewRow["Counter1"] = nudLogicCtrlCounter1.Value;
	    				NewRow["Counter2"] = nudLogicCtrlCounter2.Value;
	    				NewRow["TargetActuator"] = cobLogicCtrlTargetActor.SelectedIndex;
	    				NewRow["RemCredit"] = chbRemainderTime.Checked;
	    				break;
	    			case 4:
	    				NewRow["Mode"] = 4;
	    				NewRow["Counter1"] = nudLogicCtrlCounter1.Value;
	    				NewRow["Counter2"] = 0;
	    				NewRow["TargetActuator"] = cobLogicCtrlTargetActor.SelectedIndex; 
	    				NewRow["RemCredit"] = chbRemainderTime.Checked;
	    				break;
	    			case 5:
	    				NewRow["Mode"] = 5;
	    				NewRow["Counter1"] = nudLogicCtrlCounter1.Value;
	    				NewRow["Counter2"] = 0;
	    				NewRow["TargetActuator"] = cobLogicCtrlTargetActor.SelectedIndex;
	    				NewRow["RemCredit"] = chbRemainderTime.Checked;
	    				break;
	    			default:
	    				NewRow["Mode"] = 0;
	    				NewRow["Counter1"] = 0;
	    				NewRow["Counter2"] = 0;
	    				NewRow["TargetActuator"] = 0;
	    				NewRow["RemCredit"] = false;
	    				break;
	    		}
	    	}
	    	else
	    	{
	    		NewRow["Mode"] = 0;
	    		NewRow["Counter1"] = 0;
	    		NewRow["Counter2"] = 0;
	    		NewRow["TargetActuator"] = 0;
	    		NewRow["RemCredit"] = false;
	    	}
	    
	    	LogicTable.Rows.Add(NewRow);
	    }
	
	    void tsbLogicStart_Click(object sender, System.EventArgs e)
	    {
	    	bnLogic.Focus();
	    	bnLogic.BindingSource.EndEdit();
	    	DataTable LogicTable = ControlCenterSet.Tables["Logic"];
	    	LogicTable.AcceptChanges();
	    
	    	pLogicCtrl.Enabled = !pLogicCtrl.Enabled;
	    	
	    	bntsbLogicStart.Text = pLogicCtrl.Enabled ? A3000.Manager.Properties.Texte.Start : A3000.Manager.Properties.Texte.Stop;
	    	bnLogic.AddNewItem = pLogicCtrl.Enabled ? bnLogicAddNewItem : null;
	    	bnLogic.DeleteItem = pLogicCtrl.Enabled ? bnLogicDeleteItem : null;
	    	
	    	pLogicCtrlRun.Visible = !pLogicCtrl.Enabled;
	    
	    	bntsbLogicAccept.Enabled = bntsbLogicReject.Enabled = bntsbLogicCopy.Enabled = bnLogicDeleteItem.Enabled = bnLogicAddNewItem.Enabled = pLogicCtrl.Enabled;
	    
	    	if (pLogicCtrl.Enabled == false)
	    	{
	    		foreach (DataRow LogicRow in LogicTable.Rows)
	    		{
	    			Node SourceNode = Network.GetNode(LogicRow["EMSerialSource"].ToString());
	    			Node TargetNode = Network.GetNode(LogicRow["EMSerialTarget"].ToString());
	    			
	    			if (SourceNode != null && TargetNode != null)
	    			{
		    			SourceNode.Logic.Source = 0;
		    			TargetNode.Logic.Source = 0;
		    			
		    			SourceNode.Logic.Target = null;
		    			TargetNode.Logic.Target = null;
		    			
		    			SourceNode.Logic.TargetActor = 0;
		    			TargetNode.Logic.TargetActor = 0;
		    			
		    			SourceNode.Logic.Count1 = 0;
		    			TargetNode.Logic.Count1 = 0;
		    			SourceNode.Logic.Count2 = 0;
		    			TargetNode.Logic.Count2 = 0;
		    			
		    			SourceNode.Logic.Source = (int)LogicRow["Source"];
		    			SourceNode.Logic.Target = TargetNode;
		    			SourceNode.Logic.Trigger = (int)LogicRow["Trigger"];
		    			TargetNode.Logic.Trigger = (int)LogicRow["Trigger"];
		    			SourceNode.Logic.Pulse = (bool)LogicRow["Pulse"];
		    			TargetNode.Logic.Pulse = (bool)LogicRow["Pulse"];
		    			TargetNode.Logic.RemainderCredit = false;
		    			
		    			SourceNode.Logic.Action = (int)LogicRow["Action"];
		    			TargetNode.Logic.Action = (int)LogicRow["Action"];
		    			SourceNode.Logic.Mode = (int)LogicRow["Mode"];
		    			TargetNode.Logic.Mode = (int)LogicRow["Mode"];
		    			
		    			if (SourceNode.Logic.Action == 1)
		    			{
		    				TargetNode.Logic.TargetActor = (int)LogicRow["TargetActuator"];
		    			}
		    			
		    			if (SourceNode.Logic.Action == 3)
		    			{
		    				if (SourceNode.Logic.Mode == 1)
		    				{
		    					SourceNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					SourceNode.Logic.Count2 = (int)LogicRow["Counter2"];
		    					TargetNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.Count2 = (int)LogicRow["Counter2"];
		    					TargetNode.Logic.TargetActor = (int)LogicRow["TargetActuator"];
		    					TargetNode.Logic.RemainderCredit = (bool)LogicRow["RemCredit"];
		    				}
		    
		    				if (SourceNode.Logic.Mode == 2)
		    				{
		    					SourceNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.TargetActor = (int)LogicRow["TargetActuator"];
		    					TargetNode.Logic.RemainderCredit = (bool)LogicRow["RemCredit"];
		    				}
		    
		    				if (SourceNode.Logic.Mode == 3)
		    				{
		    					SourceNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					SourceNode.Logic.Count2 = (int)LogicRow["Counter2"];
		    					TargetNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.Count2 = (int)LogicRow["Counter2"];
		    					TargetNode.Logic.TargetActor = (int)LogicRow["TargetActuator"];
		    					TargetNode.Logic.RemainderCredit = (bool)LogicRow["RemCredit"];
		    				}
		    
		    				if (SourceNode.Logic.Mode == 4)
		    				{
		    					SourceNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.TargetActor = (int)LogicRow["TargetActuator"];
		    					TargetNode.Logic.RemainderCredit = (bool)LogicRow["RemCredit"];
		    				}
		    
		    				if (SourceNode.Logic.Mode == 5)
		    				{
		    					SourceNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.Count1 = (int)LogicRow["Counter1"];
		    					TargetNode.Logic.TargetActor = (int)LogicRow["TargetActuator"];
		    					TargetNode.Logic.RemainderCredit = (bool)LogicRow["RemCredit"];
		    				}
		    			}
	    			}
	    		}
	    	}
	    	else
	    	{
	    		foreach (DataRow LogicRow in LogicTable.Rows)
	    		{
	    			Node SourceNode = Network.GetNode(LogicRow["EMSerialSource"].ToString());
	    			Node TargetNode = Network.GetNode(LogicRow["EMSerialTarget"].ToString());
	    
	    			if (SourceNode != null)
	    			{
	    				SourceNode.Logic.Action = 0;
	    				SourceNode.Logic.Mode = 0;
	    				SourceNode.Logic.Source = 0;
	    				SourceNode.Logic.Pulse = false;
	    				SourceNode.Logic.Count1 = 0;
	    				SourceNode.Logic.Count2 = 0;
	    				SourceNode.Logic.Trigger = 0;
	    				SourceNode.Logic.TargetActor = 0;
	    				SourceNode.Logic.RemainderCredit = false;
	    
	    				SourceNode.Logic.Target = null;
	
	    			}
	    
	    			if (TargetNode != null)
	    			{
	    				TargetNode.Logic.Action = 0;
	    				TargetNode.Logic.Mode = 0;
	    				TargetNode.Logic.Source = 0;
	    				TargetNode.Logic.Pulse = false;
	    				TargetNode.Logic.Count1 = 0;
	    				TargetNode.Logic.Count2 = 0;
	    				TargetNode.Logic.Trigger = 0;
	    				TargetNode.Logic.TargetActor = 0;
	    				TargetNode.Logic.RemainderCredit = false;
	    
	    				TargetNode.Logic.Target = null;
	
	    			}
	    		}
	    	}
	    
	    	Network.Configuration.CCRunState = pLogicCtrlRun.Visible ? Network.Configuration.CCRunState | 2 : Network.Configuration.CCRunState & ~2;
	    	LogEvent.Add(CurrentVersion, CurrentSoftware, "MNr", "Control Center", pLogicCtrlRun.Visible ? "Start LogicControl" : "Stop LogicControl");
	    }
	
	    void cbLogicCtrlAction_SelectedIndexChanged(object sender, System.EventArgs e)
	    {
	    	if (cbLogicCtrlAction.SelectedIndex == 3)
	    	{
	    		cobLogicCtrlCond.Enabled = nudLogicCtrlCounter1.Enabled = nudLogicCtrlCounter2.Enabled = true;
	    		cobLogicCtrlCond_SelectedIndexChanged(null, null);
	    	}
	    	else
	    	{
	    		cobLogicCtrlCond.Enabled = nudLogicCtrlCounter1.Enabled = nudLogicCtrlCounter2.Enabled = lLogicCtrlCounter2.Enabled = false;
	    	}
	    }
	
	    void cobLogicCtrlCond_SelectedIndexChanged(object sender, System.EventArgs e)
	    {
	    	switch (cobLogicCtrlCond.SelectedIndex)
	    	{
	    		case 0:
	    			nudLogicCtrlCounter2.Enabled = lLogicCtrlCounter2.Enabled = false;
	    			break;
	    		case 1:
	    			nudLogicCtrlCounter2.Enabled = lLogicCtrlCounter2.Enabled = true;
	    			break;
	    		case 2:
	    			nudLogicCtrlCounter2.Enabled = lLogicCtrlCounter2.Enabled = false;
	    			break;
	    		case 3:
	    			nudLogicCtrlCounter2.Enabled = lLogicCtrlCounter2.Enabled = true;
	    			break;
	    		case 4:
	    			nudLogicCtrlCounter2.Enabled = lLogicCtrlCounter2.Enabled = false;
	    			break;
	    		case 5:
	    			nudLogicCtrlCounter2.Enabled = lLogicCtrlCounter2.Enabled = false;
	    			break;
	    	}
	    }
	
	    void bEnableFlushing_Click(object sender, System.EventArgs e)
	    {
	    	if (SelectedNode.Logic.FlushRequest)
	    	{
	    		SelectedNode.TestTrigger((int)SelectedNode.Logic.Trigger, true);
	    		SelectedNode.TestTrigger((int)SelectedNode.Logic.Trigger, false);
	    	}
	    
	    	SelectedNode.Logic.FlushRequest = false;
	    	bEnableFlushing.BackColor = System.Drawing.SystemColors.Control;
	    }
	
	    void bLogicRecharge_Click(object sender, System.EventArgs e)
	    {
	    	SelectedNode.Logic.CheckAction(true);
	    	SelectedNode.Invalidate();
	    }
	
	    void bnLogicDeleteItem_EnabledChanged(object sender, System.EventArgs e)
	    {
	    	bnLogic.Focus();
	    	bntsbLogicStart.Enabled = pLogicCtrlRun.Visible || bnLogicDeleteItem.Enabled; 
	    	bntsbLogicCopy.Enabled = pLogicCtrl.Enabled = bnLogicDeleteItem.Enabled;
	    }
	    
	    void tbMediaCtrl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
	    {
	    	e.Effect = DragDropEffects.Copy;
	    }
    	#endregion
	}
}
