/*
 * A popup created on first use that shows the manager info for a given CSN. It asks the server
 * only when OtherManager reports that its data needs an update; otherwise it shows the data
 * straight away.
 */
using UnityEngine;

public class MoBotManagerInfoPopup:MoManagerInfoPopup {

	#region Instancing

	static MoBotManagerInfoPopup _instance = null;

	public new static MoBotManagerInfoPopup instance {
		get {
			if (_instance == null) {
				_instance = MoInstancingPopupUtil.Create<MoBotManagerInfoPopup>();
				MoPopupManager.Attach(_instance.gameObject);
			}
			return _instance;
		}
	}

	#endregion

	public override void Show (int _csn) {
		// 감독 정보 요청
		info = null;

		OtherManager otherMgr = Singleton<OtherManager>.UniqueInstance;

		otherMgr.nCSN = _csn;
		if ( otherMgr.NeedUpdate () ) {
			Util.LoadingEffect ();

			// The result handler is set before the request goes out, so the reply ends the loading
			// effect through OnEndLoading.
			Singleton<PacketHandler>.UniqueInstance.OnBotMgrInfoResultAction = OnEndLoading;
			otherMgr.SendOtherInfo (_csn);
		} else {
			OnReady ();
		}
	}
}
