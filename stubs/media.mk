# Image files (feat_imagefile_formats.c) and the AVI recorder (tools_avi.c) use
# Debian's libjpeg, libpng and libtiff (.ci/run installs libjpeg-dev, libpng-dev, libtiff-dev)
API_LIBS += -ljpeg -lpng -ltiff
TOOLS_LIBS += -ljpeg
