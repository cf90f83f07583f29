/*
 * Fills the node detail view for the currently selected node and checks a node's settings against
 * a saved copy. The SetApMaster and SetApClient methods enable or disable controls by the node's
 * operating mode. SetSpecialInfo and SetStatistic format the hardware, serial, counter,
 * temperature and warning data into labels and lists. IdModified loads a ".node" file by channel
 * ID into the shared VerifyNode and compares five configuration telegrams byte by byte through
 * CompareArrays, using the LockChanged flag while it runs.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using A3000;

namespace A3000.Manager
{
	public partial class Manager : Form, IA3000Host, IWin32Window
	{
		/// <summary>
		/// Multi-operation is tested first, so it wins even when PayUnitVolume is also set. It
		/// leaves only the unit-time input enabled. Pay-by-volume enables everything except unit
		/// time, and the remaining time-based case enables unit time but not the volume inputs.
		/// </summary>
		private void SetApMaster()
		{
			if (SelectedNode.ApMaster.OperationMulti)
			{
				// The chained assignment sets the range combo and its label to false, and that
				// same false is then given to the start-sensor checkbox.
				bool enabled = (cobApmStartSensorRange.Enabled = (label201.Enabled = false));
				cbApmStartSensorActive.Enabled = enabled;
				rbApmPayUnitVolume.Enabled = false;
				cbApmVolumeCounter.Enabled = (label130.Enabled = false);
				nudApmSupplyUnitTime.Enabled = (label109.Enabled = true);
				nudApmSupplyUnitVolume.Enabled = (label129.Enabled = false);
				chbApmExpTime.Enabled = (pApmExpTime.Enabled = false);
				chbApmReleaseDelay.Enabled = (pApmReleaseDelay.Enabled = false);
				return;
			}
			if (SelectedNode.ApMaster.PayUnitVolume)
			{
				bool enabled2 = (cobApmStartSensorRange.Enabled = (label201.Enabled = true));
				cbApmStartSensorActive.Enabled = enabled2;
				rbApmPayUnitVolume.Enabled = true;
				cbApmVolumeCounter.Enabled = (label130.Enabled = true);
				nudApmSupplyUnitTime.Enabled = (label109.Enabled = false);
				nudApmSupplyUnitVolume.Enabled = (label129.Enabled = true);
				chbApmExpTime.Enabled = (pApmExpTime.Enabled = true);
				chbApmReleaseDelay.Enabled = (pApmReleaseDelay.Enabled = true);
				return;
			}
			bool enabled3 = (cobApmStartSensorRange.Enabled = (label201.Enabled = true));
			cbApmStartSensorActive.Enabled = enabled3;
			rbApmPayUnitVolume.Enabled = true;
			cbApmVolumeCounter.Enabled = (label130.Enabled = false);
			nudApmSupplyUnitTime.Enabled = (label109.Enabled = true);
			nudApmSupplyUnitVolume.Enabled = (label129.Enabled = false);
			// The expiry-time controls follow the start-sensor checkbox as it is checked when this
			// runs, not as it changes later.
			chbApmExpTime.Enabled = (pApmExpTime.Enabled = cbApmStartSensorActive.Checked);
			chbApmReleaseDelay.Enabled = (pApmReleaseDelay.Enabled = true);
		}

		/// <summary>
		/// In master mode the supply unit time and the pay-time controls are locked, while panel32
		/// is enabled in both modes.
		/// </summary>
		private void SetApClient()
		{
			if (SelectedNode.Basic.ApcModeMaster)
			{
				nudApcSupplyUnitTime.Enabled = (label131.Enabled = false);
				chbApcPayTime.Enabled = (panel30.Enabled = false);
			}
			else
			{
				nudApcSupplyUnitTime.Enabled = (label131.Enabled = true);
				chbApcPayTime.Enabled = (panel30.Enabled = true);
			}
			panel32.Enabled = true;
		}

		private void SetSpecialInfo()
		{
			// For example, HardwareID "10512" picks "05" as "SM5", becomes "1.05.12", and gets
			// "<2910>" because 10512 is parsed as decimal and shown in hex. An unlisted code
			// leaves the type text empty.
			StringBuilder stringBuilder = new StringBuilder(SelectedNode.Summary.HardwareID);
			// An ID of three characters or fewer is shown exactly as stored.
			if (stringBuilder.Length > 3)
			{
				string text = string.Empty;
				switch (SelectedNode.Summary.HardwareID.Substring(1, 2))
				{
				case "01":
					text = "SM1";
					break;
				case "02":
					text = "SM2";
					break;
				case "03":
					text = "SM3";
					break;
				case "04":
					text = "SM4";
					break;
				case "05":
					text = "SM5";
					break;
				case "09":
					text = "SM2#";
					break;
				case "10":
					text = "EM";
					break;
				case "15":
					text = "LED";
					break;
				}
				stringBuilder.Insert(1, ".");
				stringBuilder.Insert(4, ".");
				stringBuilder.Append(" <" + Convert.ToInt32(SelectedNode.Summary.HardwareID).ToString("X2").PadLeft(4, '0') + "> " + text);
			}
			SetControl(ovHardware, stringBuilder);
			SetControl(ovFirmware, SelectedNode.Summary.FirmwareID);
			SetControl(ovProductionDate, SelectedNode.Summary.ProductionDate.ToShortDateString());
			StringBuilder stringBuilder2 = new StringBuilder(SelectedNode.Serial);
			if (stringBuilder2.Length > 3)
			{
				// The serial is read as hex and shown as eight decimal digits with dots, with the
				// raw value in brackets. For example, "1A2B" is 6699, giving "0.00.06699 <1A2B>".
				stringBuilder2.Replace(SelectedNode.Serial, Convert.ToInt32(SelectedNode.Serial, 16).ToString("00000000"));
				stringBuilder2.Insert(1, ".");
				stringBuilder2.Insert(4, ".");
				stringBuilder2.Append(" <" + SelectedNode.Serial + ">");
			}
			SetControl(ovSerial, stringBuilder2);
		}

		private void SetStatistic()
		{
			// If bit 3 of the counter flags is set, the stored count is shown ten times larger (7
			// becomes "70") and the source label gets label178's text as a prefix.
			stAction1.Text = (((SelectedNode.Counters.Counter1Flags >> 3) & 1) > 0) ? (SelectedNode.Statistic.ActionCounter1 * 10).ToString() : SelectedNode.Statistic.ActionCounter1.ToString();
			lstAction1Source.Text = ((((SelectedNode.Counters.Counter1Flags >> 3) & 1) > 0) ? (label178.Text + " ") : "") + "[" + c1Count.Text + "]";
			stAction2.Text = (((SelectedNode.Counters.Counter2Flags >> 3) & 1) > 0) ? (SelectedNode.Statistic.ActionCounter2 * 10).ToString() : SelectedNode.Statistic.ActionCounter2.ToString();
			lstAction2Source.Text = ((((SelectedNode.Counters.Counter2Flags >> 3) & 1) > 0) ? (label178.Text + " ") : "") + "[" + c2Count.Text + "]";
			stActor1Runtime.Text = SelectedNode.Statistic.ActorRuntime1.ToString();
			stActor2Runtime.Text = SelectedNode.Statistic.ActorRuntime2.ToString();
			stLiveTime1.Text = SelectedNode.Statistic.ActorCounter1.ToString();
			stLiveTime2.Text = SelectedNode.Statistic.ActorCounter2.ToString();
			stOperationTime.Text = SelectedNode.Statistic.OperationTime.ToString();
			stLastAlarm.Text = GetLimitString(SelectedNode.Statistic.LastAlarmHours);
			stLastFixedFlush.Text = GetLimitString(SelectedNode.Statistic.LastFixedFlashHours);
			stLastDynFlush.Text = GetLimitString(SelectedNode.Statistic.LastDynFlashHours);
			stLastTD.Text = GetLimitString(SelectedNode.Statistic.LastTdHours);
			stLastTdSuccess.Text = GetLastTDSuccessString();
			stLastCleaning.Text = ((SelectedNode.Statistic.LastCleaning > DateTime.MinValue) ? SelectedNode.Statistic.LastCleaning.ToString() : "...");
			// Items are assigned by index, so the list must already hold 120 entries.
			for (int i = 0; i < 120; i++)
			{
				string tempString = Node.GetTempString(SelectedNode.Statistic.TdTemp[i], "-", false);
				stTdList.Items[i] = ((tempString != "-") ? tempString : string.Empty);
			}
			// num and num2 skip leading "-" readings. After the first real reading, every later
			// value is copied, "-" included, so the data moves toward the top. Since num never
			// passes j, each write lands on a slot that was already cleared, and trailing slots
			// stay empty.
			int num = 0;
			int num2 = 0;
			for (int j = 0; j < 96; j++)
			{
				stTemp1List.Items[j] = string.Empty;
				stTemp2List.Items[j] = string.Empty;
				string tempString2 = Node.GetTempString(SelectedNode.Statistic.Temp1[j], "-", false);
				string tempString3 = Node.GetTempString(SelectedNode.Statistic.Temp2[j], "-", false);
				if (num > 0 || tempString2 != "-")
				{
					stTemp1List.Items[num++] = tempString2;
				}
				if (num2 > 0 || tempString3 != "-")
				{
					stTemp2List.Items[num2++] = tempString3;
				}
			}
			// Warnings come first, then messages, each with its day, month and time.
			ndWarningList.Items.Clear();
			for (int k = 0; k < SelectedNode.warnings.Count; k++)
			{
				ndWarningList.Items.Add(SelectedNode.warnings[k].Time.ToString("dd.MM HH:mm:ss") + " - " + SelectedNode.warnings[k].Description);
			}
			for (int l = 0; l < SelectedNode.messages.Count; l++)
			{
				ndWarningList.Items.Add(SelectedNode.messages[l].Time.ToString("dd.MM HH:mm:ss") + " - " + SelectedNode.messages[l].Description);
			}
		}

		/// <summary>
		/// Returns true as soon as one telegram differs from the stored node. LockChanged is
		/// cleared only when all five match or when an exception occurs. The other early returns
		/// (groups 12 to 14, no file, or a difference found) leave it true.
		/// </summary>
		public bool IdModified(Node node)
		{
			try
			{
				LockChanged = true;
				switch (node.Group)
				{
				case 12:
				case 13:
				case 14:
					return false;
				}
				if (File.Exists(IDFileDirectory + "\\" + node.Channels.ID.ToString("00000") + ".node"))
				{
					// The file is read again only when the channel ID changes, so repeated checks
					// of the same node reuse the copy already loaded.
					if (VerifyNode.Channels.ID != node.Channels.ID)
					{
						VerifyNode.LoadFromFile(IDFileDirectory + "\\" + node.Channels.ID.ToString("00000") + ".node");
					}
				}
				else
				{
					return false;
				}
				Console.WriteLine("Node.Name = " + ((Control)node).Name + " Node.Channels.ID = " + node.Channels.ID + " / VerifyNode.Channels.ID = " + VerifyNode.Channels.ID);
				byte[] array = node.Basic.ToTelegram();
				// Clearing the top bit of byte 12 on the live node's side means that bit never
				// counts as a change.
				array[12] &= 127;
				if (!CompareArrays(array, VerifyNode.Basic.ToTelegram()))
				{
					return true;
				}
				if (!CompareArrays(node.XBasic.ToTelegram(), VerifyNode.XBasic.ToTelegram()))
				{
					return true;
				}
				if (!CompareArrays(node.Channels.ToTelegram(), VerifyNode.Channels.ToTelegram()))
				{
					return true;
				}
				if (!CompareArrays(node.Counters.ToTelegram(), VerifyNode.Counters.ToTelegram()))
				{
					return true;
				}
				if (!CompareArrays(node.TD.ToTelegram(), VerifyNode.TD.ToTelegram()))
				{
					return true;
				}
				LockChanged = false;
			}
			catch (Exception ex)
			{
				// Any error, such as a failed file load, is reported as "not modified".
				Console.WriteLine("VerifyNodeID-Error> " + ex.Message);
				LockChanged = false;
				return false;
			}
			return false;
		}

		/// <summary>
		/// Two nulls count as equal. One null, or arrays of different lengths, count as different.
		/// Otherwise the bytes are compared in order and the first mismatch returns false.
		/// </summary>
		public bool CompareArrays(byte[] a, byte[] b)
		{
			if (a == null && b == null)
			{
				return true;
			}
			if (a == null || b == null)
			{
				return false;
			}
			if (a.Length == b.Length)
			{
				for (int i = 0; i < a.Length; i++)
				{
					if (a[i] != b[i])
					{
						return false;
					}
				}
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
