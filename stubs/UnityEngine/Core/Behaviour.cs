// Stand-in for UnityEngine.Behaviour (engine not rebuilt): a component that can be switched on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		// Switching sends OnEnable/OnDisable while the object is active and awake.
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				if (m_game_object != null && m_awoken && !m_destroyed && m_game_object.activeInHierarchy && m_enable_sent != value)
				{
					m_enable_sent = value;
					Engine.SendFrameMessage(this, value ? Messages.OnEnable : Messages.OnDisable);
				}
			}
		}
	}
}
