namespace Assets.Scripts {

    /*
     * Carries the menu's choice into the single player scene: 0 is a game of single player, 1 to 3 are the
     * tutorials (1 the Thunee call, 2 the Khanuck call, 3 the Double call).
     */
    public static class ApplicationModel {
        public static int gameSwitch = 0;
        }
}
