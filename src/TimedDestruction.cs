using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Returns the object to the pool after time seconds.
/// </summary>
public class TimedDestruction : MonoBehaviour
{
    public float time;

	private float m_time;

	// Use this for initialization
	void OnEnable () {
		// Rearmed on every enable, so each pooled reuse gets a full countdown.
		m_time = time;
	}

	// Update is called once per frame
	void Update () {
		// A time of zero or less returns the object on its first update.
		if (m_time > 0) {
			m_time -= Time.deltaTime;
		} else {

			ObjectPool.Remove (this.gameObject);

		}
	}
}
