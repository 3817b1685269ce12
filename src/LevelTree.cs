namespace MainPage
{
    //Where the level tree opens: the test sequence or the focus exercises
    public static class LevelTree
    {
        public enum TreeItem { Sequence, Focus }
    }
}
