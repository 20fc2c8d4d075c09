// Stands in for the Dive SDK's OpenDiveSensor (only the switch HandShank sets).
public class OpenDiveSensor
{
    public static bool StartPerspectiveReduction;
}
