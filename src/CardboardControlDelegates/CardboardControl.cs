namespace CardboardControlDelegates
{
    /// <summary>
    /// Delegate method used for CardboardControl's scheduled events - 
    /// provides notification of when a CardboardEvent is triggered
    /// </summary>
    public delegate void CardboardControlDelegate(System.Object sender);
}
