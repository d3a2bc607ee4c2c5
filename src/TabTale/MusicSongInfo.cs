/*
 * Carries details of one song. Create is the only way to set its id and IsSongFromAppleMusic,
 * which stay fixed afterwards. Title, artist and artwork link can be filled in later, and ToString
 * prints all five values.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using ZenmeNia;


namespace TabTale
{
    public class MusicSongInfo
    {
        public bool IsSongFromAppleMusic
        {
            get;
            private set;
        }

        public string SongId
        {
            get;
            private set;
        }

        public string Title
        {
            get;
            set;
        }

        public string Artist
        {
            get;
            set;
        }

        public string ArtworkUrl
        {
            get;
            set;
        }

        public static MusicSongInfo Create(string songId, bool isAppleMusic)
        {
            // The object initializer can reach the private setters because it runs inside the
            // class.
            var result = new MusicSongInfo()
            {
                IsSongFromAppleMusic = isAppleMusic,
                SongId = songId,
            };

            return result;
        }

        public override string ToString()
        {
            return string.Format("[MusicSongInfo: IsSongFromAppleMusic={0}, SongId={1}, Title={2}, Artist={3}, ArtworkUrl={4}]", this.IsSongFromAppleMusic, this.SongId, this.Title, this.Artist, this.ArtworkUrl);
        }


    }

}
