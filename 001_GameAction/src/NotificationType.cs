public enum NotificationType
{
    health
}
