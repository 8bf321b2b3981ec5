#include "Timer.h"
int main() { return 0; }
