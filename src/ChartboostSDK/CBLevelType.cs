namespace ChartboostSDK
{
    /**
     * Enum to specify which kind of level is being tracked.
     */
    public enum CBLevelType {

        //A progression type level, ie level 1 to 7
        HIGHEST_LEVEL_REACHED = 1,

        // Areas like a park, or a spaceship
        CURRENT_AREA = 2,

        // Related to a character's class, or how wealthy that character is.
        CHARACTER_LEVEL = 3,

        // Catchall for some other type of sequentially ordered level
        OTHER_SEQUENTIAL = 4,

        // Catchall for some other type of level
        OTHER_NONSEQUENTIAL = 5,
    }
}
