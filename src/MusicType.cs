// MMusic's playlist keys: the nest's and the city's music.
public enum MusicType
{
    Menu,
    City
}
