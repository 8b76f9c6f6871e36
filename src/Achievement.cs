/*
 * Holds an achievement's fixed display data plus a requirement check that is evaluated against an
 * AchievementManager on demand.
 */
using UnityEngine;
using System;

public class Achievement {
	
	private int id;
	private string title;
	private string description;
	private Sprite icon;
	/// <summary>
	/// Stored as given and run again on each RequirementsMet call, so results follow the manager's
	/// current state.
	/// </summary>
	private Func<AchievementManager, bool> reqs;
	private string playServiceCode;
	
	public Achievement(int id, string title, string description, Sprite icon, string playServiceCode, Func<AchievementManager, bool> reqs) {
		this.id = id;
		this.title = title;
		this.description = description;
		this.icon = icon;
		this.reqs = reqs;
		this.playServiceCode = playServiceCode;
	}
	
	public int GetId() {
		return id;
	}
	
	public string GetTitle() {
		return title;
	}
	
	public string GetDescription() {
		return description;
	}
	
	public Sprite GetIcon() {
		return icon;
	}
	
	public string GetPlayServiceCode() {
		return playServiceCode;
	}
	
	/// <summary>
	/// Passes the manager straight to the stored predicate.
	/// </summary>
	public bool RequirementsMet(AchievementManager am) {
		return reqs(am);
	}
}
