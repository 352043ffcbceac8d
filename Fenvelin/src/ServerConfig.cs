/// <summary>
/// Game server target settings, filled from the portal dispatch reply.
/// </summary>
public class ServerConfig
{
	public string GAMENAME;

	public string CORENAME;

	public string IP;

	public int PORT;
}
