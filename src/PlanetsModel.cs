/// <summary>
/// A planet type paired with the distance used to offset its start position.
/// </summary>
public class PlanetsModel
{
	public Planets type;
	public double distance;
}
