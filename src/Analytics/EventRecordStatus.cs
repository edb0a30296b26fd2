/*
 * Outcomes that recording an analytics event can report back.
 */
namespace Analytics {

public enum EventRecordStatus {
	Failed,
	Recorded, 
	
	UniqueCountExceeded,
	ParamsCountExceeded,
	LogCountExceeded,
	LoggingDelayed
}
}
