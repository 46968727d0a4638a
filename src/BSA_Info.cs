/// <summary>
/// Device information sent to the analytics server. All behaviour comes from the base class.
/// </summary>
public class BSA_Info : BSA_BaseInfo
{
}
