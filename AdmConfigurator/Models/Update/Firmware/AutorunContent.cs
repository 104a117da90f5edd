/*
 * Content kinds passed to AllowAutoPlay. Each member is a distinct bit, so one value can combine
 * several kinds.
 */
namespace AdmConfigurator.Models.Update.Firmware
{
    using System;

    [Flags]
    public enum AutorunContent
    {
        AutorunInf = 0x02,
        AudioCD = 0x04,
        DVDMovie = 0x08,
        BlankCD = 0x10,
        BlankDVD = 0x20,
        UnknownContent = 0x40,
        AutoPlayPictures = 0x080,
        AutoPlayMusics = 0x0100,
        AutoPlayMovies = 0x0200,
    }
}
