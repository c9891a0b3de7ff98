using UnityEngine;

// Pulses a label: it grows at once and eases back to its own size over the following frames.
public class TweenIngameScore : MonoBehaviour 
{
	private Vector3 size;
	private float pulse;
	
	public static void ScaleEffect(Transform trans)
	{
		TweenIngameScore tween = trans.gameObject.GetComponent<TweenIngameScore>();
		if(tween==null) tween = trans.gameObject.AddComponent<TweenIngameScore>();
		tween.pulse = 0.5f;
		trans.localScale = tween.size*(1+tween.pulse);
	}
	
	private void Awake()
	{
		size = transform.localScale;
	}
	
	private void Update()
	{
		pulse = Math.Max(0,pulse-0.05f);
		transform.localScale = size*(1+pulse);
	}
}
