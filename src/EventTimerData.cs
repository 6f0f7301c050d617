/*
 * Event arguments carrying a time, set to local now by default.
 */
using System;

public class EventTimerData : EventArgs
{
	public DateTime m_Time = DateTime.Now;
}
