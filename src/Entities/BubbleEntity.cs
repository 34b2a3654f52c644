/*
 * Declares two-valued mood enums, four-step bubble and advisor mode enums, and a delegate type for
 * click callbacks that receive x and y coordinates.
 */
namespace GramMetrics.Entities {
    internal enum RobotAdvisorMood {
        Happy,
        Sad
    }

    internal enum BubbleMode {
        Blank,
        FadeIn,
        Normal,
        FadeOut
    }

    internal delegate void ClickEventHandler(int x, int y);

    internal enum RobotAdvisorMode {
        Nothing,
        PoppingUp,
        Chilling,
        PoppingDown
    }
}
