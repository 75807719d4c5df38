public enum ManagerStatus
{
	Initializing,
	Loading,
	Started
}
