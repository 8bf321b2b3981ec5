// The application
int main() { return 0; }
