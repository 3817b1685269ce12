namespace AYP
{
    //Nothing of the mindfulness exercises is shared yet
    public static class Mindfulness
    {
    }
}
