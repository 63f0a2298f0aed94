using System.Windows.Forms;

using JallaVio.NQ.Core;

namespace JallaVio.NQ
{
	// listens to NQ logging events and shows an error message if a message is of type Error
	[NQExportedService("NQ.Core.GUILog", Category=NQHostMode.GUI, SingleInstance=true)]
	public class UILogService : INQService
	{
		#region INQService Members

		public void InitService()
		{
			// The handler is a method group bound to this instance, so a later -= with a new
			// delegate over the same method removes it.
			NQServiceManager.Instance.MessageLogged += new NQLogEventHandler(NQServiceManager_MessageLogged);
		}

		public void DestroyService()
		{
			NQServiceManager.Instance.MessageLogged -= new NQLogEventHandler(NQServiceManager_MessageLogged);
		}

		private void NQServiceManager_MessageLogged(object sender, NQLogEventArgs e)
		{
			// Only errors reach the user; other log types pass without a dialog.
			if(e.LogType == NQLogType.Error)
			{
				MessageBox.Show(e.LogMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		#endregion
	}
}
