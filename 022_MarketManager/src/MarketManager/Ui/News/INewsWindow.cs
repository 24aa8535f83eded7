namespace MarketManager.Ui.News
{
    /// <summary>
    /// Stand-in: the news window's contract as the worksheet's caption buttons use it (main index,
    /// automatic stories, search dialog). The news feature of the larger program is in no file of
    /// the first commit; only these members are named.
    /// </summary>
    public interface INewsWindow
    {
        bool DisplayAutoStory { get; set; }

        void GetMainIndex();

        System.Windows.Forms.DialogResult ShowNewsParameterDialog();
    }
}
