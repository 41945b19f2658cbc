// Stand-in for plug-in namespaces that the scripts name in using lines but take nothing from
// (a state machine, a cross-platform audio plug-in, the Facebook SDK, Unity Analytics and EventSystems).
namespace StateMachineNS { }
namespace DalriroCrossplatformAudio { }
namespace UnityEngine.Analytics { }
namespace UnityEngine.EventSystems { }
