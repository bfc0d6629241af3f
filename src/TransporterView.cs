/*
 * Runs one warehouse transporter through a trip: it walks from its resting point to a spot 200
 * units to the left, loads from the elevator store of this area until it is full or the store is
 * empty, walks back, and is paid out in RecycleEnd. MoveToWork starts the Walking coroutine, and
 * the working flag stops a second trip from starting while one runs. When RefreshManager has found
 * a manager, RecycleEnd starts the next trip by itself, and Update turns that manager's active
 * buff into loading or walking multipliers. WaitTransporter keeps this transporter idle until
 * another transporter finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransporterView : TalroDorHelper
{
	public int index;
	/// <summary>
	/// Multiplier on walking progress and on animation speed; 1 means no buff.
	/// </summary>
	private float walkingBuff = 1f;
	private float loadingBuff = 1f;
	private Vector3 startPos = Vector3.zero;
	private Vector3 endPos = Vector3.zero;
	/// <summary>
	/// Offset from the resting point to the loading point; its length, 200, is the walking distance
	/// each way.
	/// </summary>
	private Vector3 lenght = new Vector3(-200f, 0f, 0f);
	/// <summary>
	/// Amount carried on the current trip; it grows while loading and is reset to zero in
	/// RecycleEnd.
	/// </summary>
	private BigNumber capacity = new BigNumber();
	public UnityEngine.UI.Text valueText;
	public UnityEngine.UI.Image iconImg;
	public WarehouseItem warehouseInfo;
	public Spine.Unity.SkeletonGraphic skeleton;
	private ManagerItem managerInfo;
	public bool working;

	private void Start()
	{
		this.startPos = base.transform.localPosition;
		// Both ends come from the scene position at Start, so a trip only follows the right path
		// once Start has run.
		this.endPos = this.startPos + this.lenght;
	}

	public void MoveToWork(bool delay = false)
	{
		if (!this.working)
		{
			this.working = true;
			base.StartCoroutine(this.Walking(this.startPos, this.endPos, delay));
		}
	}

	private System.Collections.IEnumerator Walking(Vector3 pos1, Vector3 pos2, bool delay)
	{
		if (delay)
		{
			// Staggers crews that start together: index 3 waits 0.6 seconds.
			yield return new WaitForSeconds(this.index * 0.2f);
		}
		this.skeleton.AnimationState.SetAnimation(0, "tc", true);
		this.skeleton.Skeleton.ScaleX = 1f;
		float _distance = Vector3.Distance(this.startPos, this.endPos);
		float distance = 0f;
		while (distance <= _distance)
		{
			// The walking speed works as seconds per leg at buff 1: with a distance of 200 and a
			// speed of 2, each second adds 100, so the leg takes 2 seconds, and about 1.33 seconds
			// with a buff of 1.5.
			distance += Time.deltaTime * _distance / LWarehouseManager.GetWalkingSpeed(this.warehouseInfo) * this.walkingBuff;
			// On the last frame the ratio can go past 1, but Vector3.Lerp clamps it, so the
			// transporter stops exactly at the end point.
			base.transform.localPosition = Vector3.Lerp(this.startPos, this.endPos, distance / _distance);
			this.skeleton.timeScale = this.walkingBuff;
			yield return null;
		}
		this.mainView.ShowTransEffect();
		this.skeleton.AnimationState.SetAnimation(0, "dj", true);
		this.skeleton.Skeleton.ScaleX = 1f;
		// Loading goes on while the store has something left and the load is still below the
		// per-transporter limit.
		while (ZGameDataMgr._elevatorDataMgr.GetStoreNum(this.mainView.area).IsBiggerThanZero() && LWarehouseManager.GetLoadPerTransporter(this.warehouseInfo).IsBiggerAndNotEquals(this.capacity))
		{
			// One frame's share, clamped first to what is left in the store and then to the room
			// left: with a limit of 100, a load of 95 and a share of 10, only 5 is taken.
			BigNumber amount = LWarehouseManager.GetLoadingSpeed(this.warehouseInfo).Multiply(this.loadingBuff * Time.deltaTime);
			if (amount.IsBiggerThan(ZGameDataMgr._elevatorDataMgr.GetStoreNum(this.mainView.area)))
			{
				amount.SetNumber(ZGameDataMgr._elevatorDataMgr.GetStoreNum(this.mainView.area));
			}
			BigNumber loaded = this.capacity.AddNoChange(amount);
			BigNumber limit = LWarehouseManager.GetLoadPerTransporter(this.warehouseInfo);
			if (loaded.IsBiggerAndNotEquals(limit))
			{
				amount.SetNumber(limit.MinusNoChange(this.capacity));
			}
			this.capacity.Add(amount);
			ZGameDataMgr._elevatorDataMgr.MinusStoreNum(this.mainView.area, amount);
			// The loaded amount counts as in transit until RecycleEnd takes it back off the total.
			ZGameDataMgr._warehouseDataMgr.AddTotalTransportation(this.mainView.area, amount);
			this.skeleton.timeScale = this.loadingBuff;
			yield return null;
		}
		this.mainView.HideTransEffect();
		distance = 0f;
		this.skeleton.AnimationState.SetAnimation(0, "tc", true);
		this.skeleton.Skeleton.ScaleX = -1f;
		// The carried amount is shown only when something was loaded and the label is not already
		// on.
		if (this.capacity.IsBiggerAndNotEquals(new BigNumber()) && !this.valueText.gameObject.activeSelf)
		{
			this.valueText.text = this.capacity.ToString();
			this.valueText.gameObject.SetActive(true);
			this.iconImg.gameObject.SetActive(true);
		}
		while (distance <= _distance)
		{
			distance += Time.deltaTime * _distance / LWarehouseManager.GetWalkingSpeed(this.warehouseInfo) * this.walkingBuff;
			base.transform.localPosition = Vector3.Lerp(this.endPos, this.startPos, distance / _distance);
			this.skeleton.timeScale = this.walkingBuff;
			yield return null;
		}
		this.skeleton.AnimationState.SetAnimation(0, "dj", true);
		this.skeleton.Skeleton.ScaleX = 1f;
		this.skeleton.timeScale = 1f;
		// working is cleared before RecycleEnd so that a trip restarted from there is not blocked.
		this.working = false;
		yield return null;
		this.RecycleEnd();
		yield break;
	}

	public void RecycleEnd()
	{
		// Removes this trip's amount from the in-transit total, pays out coins worth the amount
		// times the current boost effect, then empties the load and hides the label.
		ZGameDataMgr._warehouseDataMgr.MinusTotalTransportation(this.mainView.area, this.capacity);
		ZGameDataMgr._warehouseDataMgr.PlusGameCoin(this.capacity.Multiply(ZGameDataMgr._boostMgr.GetBoostEffect()));
		this.capacity.Minus(this.capacity);
		this.valueText.gameObject.SetActive(false);
		this.iconImg.gameObject.SetActive(false);
		if (this.managerInfo != null)
		{
			this.MoveToWork(false);
		}
	}

	private void Update()
	{
		// With no manager the buffs keep the values that RefreshManager last set.
		if (this.managerInfo != null)
		{
			if (this.managerInfo._status == EManagerStatus.InEffect)
			{
				// Only the buff kind that matches is updated; the other multiplier keeps its
				// value.
				if (this.managerInfo._bufKind == EManagerBufKind.LoadingSpeed)
				{
					this.loadingBuff = 1f + this.managerInfo._bufValue;
				}
				else if (this.managerInfo._bufKind == EManagerBufKind.MovementSpeed)
				{
					this.walkingBuff = 1f + this.managerInfo._bufValue;
				}
			}
			else
			{
				this.loadingBuff = 1f;
				this.walkingBuff = 1f;
			}
		}
	}

	public void RefreshManager()
	{
		// The manager is looked up with the warehouse index; a trip only starts when a manager
		// exists and no trip is running.
		this.managerInfo = ZGameDataMgr._warehouseDataMgr.GetManagerItem(this.mainView.area, this.warehouseInfo.index);
		this.loadingBuff = 1f;
		this.walkingBuff = 1f;
		if (this.managerInfo != null && !this.working)
		{
			this.MoveToWork(true);
		}
	}

	public void WaitTransporter(GameObject go)
	{
		// Setting working first makes MoveToWork ignore calls until the other transporter has
		// finished.
		this.working = true;
		base.StartCoroutine(this.Waiting(go));
	}

	private System.Collections.IEnumerator Waiting(GameObject go)
	{
		// Polls the other transporter once per frame, then clears the flag and calls
		// RefreshManager, which can start a delayed trip.
		while (go.GetComponent<TransporterView>().working)
		{
			yield return null;
		}
		this.working = false;
		this.RefreshManager();
		yield break;
	}
}
