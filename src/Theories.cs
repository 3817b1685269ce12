namespace AYP
{
    //The questions the analysis screen answers
    public static class Theories
    {
        public enum Question { ScoreLine }
    }
}
