/*
 * Declares an empty class in the Level namespace, with no members.
 */
namespace Level {
    public class MyClass {
        
    }
}
