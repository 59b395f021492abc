/// <summary>
/// Numbering starts at 1, so a default-initialized field of 0 holds no named size.
/// </summary>
public enum GADBannerSize {
  BANNER = 1,              // 320x50 Standard Banner for Phones and Tablets
  SMART_BANNER = 2,        // Screen width x 32|50|90 Smart Banner for Phones and Tablets
  FULL_BANNER = 3,         // 468x60 IAB Full-Size Banner for Tablets
  LEADERBOARD = 4,         // 728x90 IAB Leaderboard for Tablets
  MEDIUM_RECTANGLE = 5,    // 300x250 IAB Medium Rectangle for Tablets
}
