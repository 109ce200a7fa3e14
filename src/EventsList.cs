using UnityEngine;
using System.Collections.Generic;
using VelvoNia.Objects;

/// <summary>
/// List of created fb events
/// </summary>
[System.Serializable]
public class EventsList : MonoBehaviour {
	
	/// <summary>
	/// Events which has been created
	/// </summary>
	public List<AchievementEx> m_events;

	/// <summary>
	/// List of events from DB - VelvoNia doesn't implement events, so the DboEvent is here
	/// </summary>
	public List<EventDBO> m_dbo_events;

	bool downloaded;

	public EventsList() 
    {
		m_events = new List<AchievementEx>();
		m_dbo_events = new List<EventDBO>();
	}
	
	void OnEnable()
    {
        // Each enable destroys the child objects and starts a new download.
        DownloadEventsListFromDB();
	}

	void Update()
	{
		if (downloaded)
        {
            // Cleared before rebuilding so a repeated download never duplicates entries.
            m_events.Clear();

            downloaded = false;

			CreateEventsListFromDB();
		}
	}
	
	/// <summary>
	/// Start downloading list of events from database
	/// </summary>
	public virtual void DownloadEventsListFromDB()
    {
		for (int i = transform.childCount-1; i >= 0; --i)
        {
			Destroy(transform.GetChild(i).gameObject);
		}

        m_events.Clear();

		//VelvoNia doesn't have events implemented
		EventManager.GetAllEvents(delegate (List<EventDBO> events) {
			downloaded = true;
			m_dbo_events = events;
		});
	}

	/// <summary>
	/// Import DboEvent to AchievementEx. Do accordingly for other objects in future
	/// </summary>
	public virtual void CreateEventsListFromDB()
    {
		// A null or empty result leaves m_events empty.
		if (m_dbo_events == null || m_dbo_events.Count == 0) return;
		
		for (int i = 0; i < m_dbo_events.Count; i++)
        {
			AchievementEx _ach_ex = AchievementEx.CreateEventFromDBO(m_dbo_events[i]);
            
			// Entries that the conversion rejects are skipped.
			if (_ach_ex)
				m_events.Add(_ach_ex);	// don't create a gameobject yet, wait then for a signal
		}
	}

	public virtual void Main() {}
}
