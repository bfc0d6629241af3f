/*
 * Holds a hired manager's serialized state and runs a three-state timer cycle. Effective moves
 * Idle to InEffect, and UpdateSec counts _timeLeftSec down once per call. At zero, InEffect moves
 * to Cooling with the cooldown time and Cooling moves back to Idle with the effect time. Every
 * status change is raised through the handler event.
 */
using System;
using UnityEngine;

[Serializable]
public class ManagerItem
{
	public EManagerGender _gender;

	public EManagerTitle _title;

	public EManagerBufKind _bufKind;

	public int _count;

	public EManagerStatus _status;

	public float _bufValue;

	public int _effectTimeSec;

	public int _effectCoolTimeSec;

	public int _assignObjectID;

	public int _timeLeftSec;

	public int _hireIndex;

	public EManagerType _type;

	public string _name;

	public event StatusHandler handler;

	/// <summary>
	/// The timer is only decremented outside Idle.
	/// </summary>
	public void UpdateSec()
	{
		if (_status != EManagerStatus.Idle)
		{
			_timeLeftSec--;
			if (_timeLeftSec <= 0)
			{
				switch (_status)
				{
				case EManagerStatus.InEffect:
					_status = EManagerStatus.Cooling;
					// The event fires before _timeLeftSec is reloaded, so handlers see the expired
					// value.
					OnStatusChanged(_status);
					_timeLeftSec = _effectCoolTimeSec;
					break;
				case EManagerStatus.Cooling:
					_status = EManagerStatus.Idle;
					OnStatusChanged(_status);
					_timeLeftSec = _effectTimeSec;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Leaves _timeLeftSec untouched, relying on it already holding the effect time, as Idle and
	/// the Cooling transition leave it.
	/// </summary>
	public void Effective()
	{
		if (_status == EManagerStatus.Idle)
		{
			_status = EManagerStatus.InEffect;
			OnStatusChanged(_status);
			ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.MANAGER_ACTIVE, 1);
		}
	}

	public void Idle()
	{
		if (_status != EManagerStatus.Idle)
		{
			_status = EManagerStatus.Idle;
			_timeLeftSec = _effectTimeSec;
			OnStatusChanged(_status);
		}
	}

	/// <summary>
	/// Returns a nonzero value only while InEffect and only for the matching boost kind.
	/// </summary>
	public float GetEffectValue(EManagerBufKind _kind)
	{
		if (_kind == _bufKind && _status == EManagerStatus.InEffect)
		{
			return _bufValue;
		}
		return 0f;
	}

	protected virtual void OnStatusChanged(EManagerStatus status)
	{
		if (this.handler != null)
		{
			this.handler(status);
		}
	}
}
