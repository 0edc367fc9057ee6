/*
 * Waits for the start-login client event, then logs in once through SDKInterfaceMilalin with
 * FPAccountTypeExpress and records the game_ini and login analytics entries.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace IxneLix.Login
{
	public class LoginManager : MonoBehaviourSingle<LoginManager>
	{
		protected override void OnInit()
		{
			ClientEventHelper.RegisterEvent (GameEventID.E_StartLogin, OnStartLogin);
		}

        private void OnStartLogin(ClientEvent eve)
		{
			// Unregistering first means a repeated E_StartLogin event starts no second login.
			ClientEventHelper.UnRegisterEvent (GameEventID.E_StartLogin, OnStartLogin);
            SDKInterfaceMilalin.instance.Login(Ixnelix.IxnelixAccountType.FPAccountTypeExpress);

			NewbieBI.Record ("game_ini");
			BIReporter.RecordLogin ();
		}
    }
}
