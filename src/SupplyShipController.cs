using UnityEngine;
using DG.Tweening;

/// <summary>
/// The tanker between battles: lands, loads the base's energy, pays for it and takes off again.
/// </summary>
public class SupplyShipController : MonoBehaviour {
	public Transform skyPoint;
	public Transform landingPoint;
	public float flightTime = 5f;

	float _payload;
	int _payout;

	/// <summary>
	/// Energy loaded at the last landing.
	/// </summary>
	public float payload {
		get { return _payload; }
	}
	/// <summary>
	/// Money paid at the last landing: payload times the refinery bonus.
	/// </summary>
	public int payout {
		get { return _payout; }
	}

	public void StartLanding() {
		transform.position = skyPoint.position;
		DOTween.To(() => transform.position, x => transform.position = x, landingPoint.position, flightTime).OnComplete(Landed);
	}

	void Landed() {
		_payload = BaseManager.NRG;
		_payout = (int)(_payload * BaseManager.GetRefineryBonus());
		PlayerManager.AddMoney(_payout);
		GameManager.SetPhase(GameManager.GamePhase.TankerTakeoff);
	}

	public void StartTakeoff() {
		DOTween.To(() => transform.position, x => transform.position = x, skyPoint.position, flightTime).OnComplete(TakenOff);
	}

	void TakenOff() {
		gameObject.SetActive(false);
	}
}
