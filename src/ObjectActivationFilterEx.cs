/*
 * Decides in Awake whether this object stays active. The filter passes when debug_test is set and
 * globals.s_debug is on, or when any entry in filter_list passes
 * ObjectActivationFilter.GetFilterResult. The action then turns the object off on a fail
 * (Activate) or on a pass (Deactivate).
 */
using System;

[Serializable]
public class ObjectActivationFilterEx : UnityEngine.MonoBehaviour
{

	public ObjectActivationFilterAction action = ObjectActivationFilterAction.Activate;


	public bool debug_test;
	public bool editor_test;
	public bool release_test;
	
	public ObjectActivationFilterType[] filter_list;
	
	public virtual void Awake ()
	{
		bool pass_filter = false;
		
		if (debug_test && globals.s_debug)
		{
			pass_filter = true;
		}
		
		if (filter_list != null)
		{
			for (int filter_ix = 0; filter_ix < filter_list.Length; filter_ix++)
			{
				if (ObjectActivationFilter.GetFilterResult(filter_list[filter_ix]))
				{
					pass_filter = true;
					break;
				}
			}
		}
		
		// Action values other than Activate or Deactivate leave the object untouched whatever the
		// result.
		if (!pass_filter && action == ObjectActivationFilterAction.Activate)
		{
			gameObject.SetActive(false);
		}
		
		if (pass_filter && action == ObjectActivationFilterAction.Deactivate)
		{
			gameObject.SetActive(false);
		}
	}


}
