/*
 * Drives a missile that glides over the current planet's surface, can home in on a target, and
 * deals area damage when it explodes. FixedUpdate moves it on every physics step and calls
 * DoDamage with no collision info once the time-to-live runs out. DoDamage hides the holder, plays
 * a pooled hit particle and a sound, and then starts DoAreaDamage. That coroutine damages each
 * collected object, one per frame, before calling Remove. Homing targets arrive through the target
 * collector's add event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissleProjectile : ProjectileBase {

public float health = 15.0f;
public float rotationSpeed = 2.0f;
public bool homing = false;
public TriggerCollector collector;
public bool isPlayer = false;

private float currentMoveSpeed;
private float startTime;

private Vector3 vTargetPos = Vector3.zero;
private Vector3 currentVelocity;
private List<Ship> explosionList = new List<Ship>();

private bool isExploding = false;

protected override void OnStart () {
	
	base.OnStart();

	timeStarted = Time.time;
	TTLActivated = true;
	
	if(homing && targetCollector) {
		targetCollector.TargetAddEvent += AddTarget;
	}
	if(isPlayer){
		collector.TargetDestroyed += CheckAchievement;
	}
}

private void CheckAchievement(DestroyableObject target){
	GoogleFu.AchievementIDRow bazookaFu = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.KaBoom);
	GoogleFu.AchievementIDRow splashFu = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.SpaceDust);
	GoogleFu.AchievementIDRow boxFu = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.WhatEnemy);

	// The kill count is kept in PlayerPrefs and grows even when the user is not authenticated, so
	// a later kill by an authenticated user reports any thresholds already passed.
	int kills = PlayerPrefs.GetInt(BAZOOKAKILLID);
	kills++;
	PlayerPrefs.SetInt(BAZOOKAKILLID, kills);
	if(GameCenter.Instance.IsUserAuthenticated()) {
		// Each achievement is reported as complete once the count reaches that row's maximum, and
		// the report repeats on every later kill.
		if(kills >= bazookaFu._MAXVALUE)
			GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.KaBoom), 100.0f); 
		if(kills >= splashFu._MAXVALUE)
			GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.SpaceDust), 100.0f); 
		if(kills >= boxFu._MAXVALUE)
			GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.WhatEnemy), 100.0f); 
	}
}

public override void OnEnable(){
	base.OnEnable ();
	// Every re-enable restarts the lifetime clock and undoes the explosion state that DoDamage
	// left behind, including the hidden holder.
	timeStarted = Time.time;
	TTLActivated = true;

	if (_cachedHolderTransform) {
		_cachedHolderTransform.localRotation = Quaternion.identity;
		_cachedHolderTransform.localPosition = Vector3.zero;
	}
	
	projectileHolder.SetActive(true);
	isExploding = false;
}

void OnDisable () {
	target = null;
}

protected override void FixedUpdate () {	

	if (!CachedGameObject.activeSelf || !projectileHolder.activeSelf) 
		return;

	if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
		return;


	// On expiry the missile explodes where it is; DoDamage does not read its info, so passing null
	// works.
	if (TTLActivated && (Time.time - timeStarted) >= TTL) {
		DoDamage(null);
		return;
	}

	Planet planet = SessionManager.Instance.CurrentPlanet;

	Vector3 vNewPos = _cachedTransform.position;
	if(homing && target && target.gameObject.activeSelf) {
		// The steer point is 5 units ahead along the holder's forward, placed on the planet by
		// CalculatePosition. SmoothDamp takes moveSpeed as its smooth time, so larger values move
		// the missile more slowly.
		Vector3 looktarget = _cachedTransform.position + (_cachedHolderTransform.forward * 5);
		looktarget = planet.CalculatePosition(looktarget);

		vNewPos = Vector3.SmoothDamp(_cachedTransform.position, looktarget, ref currentVelocity, moveSpeed);

		Vector3 relativeDir= target.position - _cachedTransform.position;
		relativeDir.Normalize();
		Vector3 xzDirection = Vector3.zero;

		// The target direction is projected onto the missile's right and forward axes, with x
		// holding the right part and y the forward part, so any part along up is dropped.
		xzDirection.x = Vector3.Dot(_cachedTransform.right, relativeDir);
		xzDirection.y = Vector3.Dot(_cachedTransform.forward, relativeDir);
		
		Vector3 localDir= _cachedTransform.forward * xzDirection.y + _cachedTransform.right * xzDirection.x;
		localDir.Normalize();

			// we want to look at target
		Quaternion desiredRot = Quaternion.FromToRotation(_cachedHolderTransform.forward, localDir) * _cachedHolderTransform.rotation;
		
		// The holder turns toward the target at rotationSpeed times deltaTime per step, and the
		// root is then realigned so its up axis points away from the planet center.
		_cachedHolderTransform.rotation = Quaternion.Slerp(_cachedHolderTransform.rotation, desiredRot, Time.deltaTime * rotationSpeed);

		_cachedTransform.position = vNewPos;
		_cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, planet.GetDirectionFromCenter(_cachedTransform.position)) * _cachedTransform.rotation;

		return;
	} else {
		Vector3 looktarget = _cachedTransform.position + (_cachedTransform.forward * 5);
		looktarget = planet.CalculatePosition(looktarget);

		vNewPos = Vector3.SmoothDamp(_cachedTransform.position, looktarget, ref currentVelocity, moveSpeed);
		// Without a live target, the holder eases toward the actual direction of movement at a
		// fixed rate of 4.
		Quaternion desiredRot = Quaternion.FromToRotation(_cachedHolderTransform.forward,  (vNewPos - _cachedTransform.position).normalized);

		_cachedHolderTransform.rotation = Quaternion.Slerp(_cachedHolderTransform.rotation, desiredRot * _cachedHolderTransform.rotation , Time.deltaTime * 4.0f);

		_cachedTransform.position = vNewPos;
		_cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, planet.GetDirectionFromCenter(_cachedTransform.position)) * _cachedTransform.rotation;
		return;
	}

}

public void AddTarget(DestroyableObject _target)
{
	if(target == null) {
		// Only the first target offered is kept, and later ones are ignored until OnDisable clears
		// it.
		target = _target.CachedTransform;
	}
}

IEnumerator DoAreaDamage()
{
	// Entries are handled from the front, one per frame, and null entries are dropped without
	// waiting a frame.
	while (collector.collectedList.Count > 0) {

		if(collector.collectedList[0] == null)
			collector.collectedList.RemoveAt(0);
		else {
			DestroyableObject hit = collector.collectedList[0];
			hit.CheckCollision(CachedGameObject, defaultDamage, hit.GetStats().isImmortal);
		
			// A target the hit killed has left the list already, so the hit one is removed by itself,
			// not by its index.
			collector.collectedList.Remove(hit);

			yield return null;
		}
	}

	Remove();
}

protected override void DoDamage (CollisionInfo info)
{
	if (!CachedGameObject.activeSelf || isExploding)
		return;

	if (Application.isLoadingLevel || !Application.isPlaying || SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
		return;

	projectileHolder.SetActive(false);

	// The particle is looked up by prefab name; if none comes back, only the sound plays.
	ParticlePlayer particle = ParticlePool.Instance.GetParticle ( this.onHitParticle.name);
	SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(onHitSoundID, CachedTransform.position);
	if(particle != null) {
		particle.CachedGameObject.SetActive(false);
		particle.CachedTransform.position = _cachedTransform.position;
		particle.CachedTransform.rotation = _cachedTransform.rotation;
		particle.CachedGameObject.SetActive (true);
	}
	
	isExploding = true;
	StartCoroutine(DoAreaDamage());
}
}
