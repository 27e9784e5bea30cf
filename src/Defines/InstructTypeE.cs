/// <summary>
/// The tabs of the guide dialog; csv_instructInfo's "type" column holds these values.
/// </summary>
public enum InstructTypeE
{
    Fish = 1,
    Weapon = 2,
    Prop = 3,
}
