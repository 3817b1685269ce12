namespace Android_AYP2
{
    //A player's rating (RR) and name, e.g. the latest opponent's
    public class RRMaths
    {
        public double RR = 0;
        public string username = "Opponent";
    }
}
