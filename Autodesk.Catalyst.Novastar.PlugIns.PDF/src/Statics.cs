/// <summary>
/// Every size match in the snapshot and transition patterns is limited to 1..6000, with leading
/// zeros allowed; for example "0042" and "6000" match, "0" and "6001" do not.
/// </summary>
internal class Statics
{
    public static string ImageSizePattern = @"0*[1-9]|0*[1-9]\d|0*[1-9]\d{2}|0*[1-5]\d{3}|0*6000";

    //match content such as "Snapshot\Image[ ( int x int ) ]" taking whitespace into consideration
    //also can match "Snapshot\Image[ Publish Area ]" taking whitespace into consideration
    public static string SnapshotImagePattern =
        @"^Snapshot\\Image\s*\[(\s*(?<width>" + ImageSizePattern + @")\s*[xX]\s*(?<height>" + ImageSizePattern + @")\s*\ ?" + @"|(?<PublishArea>\s*Publish\s*Area\s*)?)]$";

    //match content such as "Transition\Image[ ( int x int ) ][ t = ( real ) ]" taking whitespace into consideration
    //also can match "Transition\Image[ Publish Area ][ t = ( real ) ]" taking whitespace into consideration
    public static string TransitionImagePattern =
        @"^Transition\\Image\s*\[(\s*(?<width>" + ImageSizePattern + @")\s*[xX]\s*(?<height>" + ImageSizePattern + @")\s*\ ?" + @"|(?<PublishArea>\s*Publish\s*Area\s*)?)]" + @"\s*\[t\s*=\s*(?<time>0[\.,]\d{1,2}|0*|0*1|0*1[\.,]0*)\]$";

    /// <summary>
    /// Anchored so a group matches only if its whole value is the publish area phrase.
    /// </summary>
    public static string PublishAreaPattern = @"^\s*Publish\s*Area\s*$";
}
