// Stand-in for the app store's billing service (not a real store). Every purchase is answered unpaid;
// only a test's own call may make it answer paid, and Engine.Reset makes it unpaid again.
public static class AppStore
{
    static bool paid;

    public static void AnswerPaidInTest(bool answer) => paid = answer;

    public static bool Purchase(string productId) => paid;
}
