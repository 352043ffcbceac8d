/*
 * Two plain data holders with no behaviour: SeriesData keeps an ID, an icon number and six more
 * int values, and SeriesServerData keeps an ID and three byte values.
 */
using UnityEngine;
using Fenvelin.Network;

public class SeriesData
{
	public int ID                       = 0;
	public	int	Icon					= 0;
	public	int	wish					= 0;
	public	int	roof					= 0;
	public	int	tail					= 0;
	public	int	side					= 0;
	public	int	tire					= 0;
	public	int	body					= 0;
}
public class SeriesServerData
{
	public int ID                       = 0;
	public	byte	percentE			= 0;
	public	byte	percentG			= 0;
	public	byte	openFlag			= 0;
}
